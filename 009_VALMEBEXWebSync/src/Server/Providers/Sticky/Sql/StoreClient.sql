UPDATE dbo.WebSyncClients SET ServerName = @serverName WHERE ClientId = @clientId AND DomainKey = @domainKey;
IF @@ROWCOUNT = 0
    INSERT INTO dbo.WebSyncClients (ClientId, DomainKey, ServerName) VALUES (@clientId, @domainKey, @serverName);
