UPDATE dbo.WebSyncStatelessClients SET LastActivity = GETUTCDATE() WHERE ClientId = @clientId;
