SELECT b.ClientId, b.[Key], b.[Private], b.ValueJson
FROM dbo.WebSyncStatelessBinds b
JOIN dbo.WebSyncStatelessClients c ON c.ClientId = b.ClientId
WHERE b.ClientId = @clientId AND c.DomainKey = @domainKey;
