-- @clientIdentities: <c i="clientId" dk="domainKey" />...
-- First result: the ids this server is still authoritative for; second: those clients with their
-- subscriptions (<c v="channel" />) and bound records (<r k="" p="0|1" v="" />). They are then removed.
DECLARE @idle TABLE (ClientId nvarchar(100), DomainKey nvarchar(100));
INSERT INTO @idle (ClientId, DomainKey)
SELECT c.ClientId, c.DomainKey
FROM @clientIdentities.nodes('/c') AS x(n)
JOIN dbo.WebSyncClients c ON c.ClientId = x.n.value('@i', 'nvarchar(100)') AND c.DomainKey = x.n.value('@dk', 'nvarchar(100)')
WHERE c.ServerName = @serverName;

SELECT ClientId FROM @idle;

SELECT i.ClientId, i.ClientId, i.DomainKey,
    (SELECT s.Channel AS [@v] FROM dbo.WebSyncSubscriptions s
     WHERE s.ClientId = i.ClientId AND s.DomainKey = i.DomainKey FOR XML PATH('c')),
    (SELECT b.[Key] AS [@k], CASE WHEN b.[Private] = 1 THEN '1' ELSE '0' END AS [@p], ISNULL(b.ValueJson, '') AS [@v]
     FROM dbo.WebSyncBinds b WHERE b.ClientId = i.ClientId AND b.DomainKey = i.DomainKey FOR XML PATH('r'))
FROM @idle i;

DELETE s FROM dbo.WebSyncSubscriptions s JOIN @idle i ON s.ClientId = i.ClientId AND s.DomainKey = i.DomainKey;
DELETE b FROM dbo.WebSyncBinds b JOIN @idle i ON b.ClientId = i.ClientId AND b.DomainKey = i.DomainKey;
DELETE c FROM dbo.WebSyncClients c JOIN @idle i ON c.ClientId = i.ClientId AND c.DomainKey = i.DomainKey;
