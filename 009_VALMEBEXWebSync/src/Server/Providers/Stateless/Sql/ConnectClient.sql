INSERT INTO dbo.WebSyncStatelessClients (ClientId, DomainKey, LastActivity)
SELECT @clientId, @domainKey, GETUTCDATE()
WHERE NOT EXISTS (SELECT 1 FROM dbo.WebSyncStatelessClients WHERE ClientId = @clientId);
