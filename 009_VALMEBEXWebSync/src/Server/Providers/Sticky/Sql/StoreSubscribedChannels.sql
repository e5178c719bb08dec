-- @channels: <c v="channel" />...
INSERT INTO dbo.WebSyncSubscriptions (ClientId, DomainKey, Channel)
SELECT DISTINCT @clientId, @domainKey, x.n.value('@v', 'nvarchar(400)')
FROM @channels.nodes('/c') AS x(n)
WHERE NOT EXISTS (SELECT 1 FROM dbo.WebSyncSubscriptions s
                  WHERE s.ClientId = @clientId AND s.DomainKey = @domainKey AND s.Channel = x.n.value('@v', 'nvarchar(400)'));
