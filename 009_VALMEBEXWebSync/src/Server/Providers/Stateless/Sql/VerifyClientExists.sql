-- No rows when the client is unknown; else its bound records, then its subscriptions, each
-- left joined so a client with none still gives one row with nulls.
SELECT c.ClientId, b.[Key], b.[Private], b.ValueJson
FROM dbo.WebSyncStatelessClients c
LEFT JOIN dbo.WebSyncStatelessBinds b ON b.ClientId = c.ClientId
WHERE c.ClientId = @clientId;
SELECT c.ClientId, s.Channel
FROM dbo.WebSyncStatelessClients c
LEFT JOIN dbo.WebSyncStatelessSubscriptions s ON s.ClientId = c.ClientId
WHERE c.ClientId = @clientId;
