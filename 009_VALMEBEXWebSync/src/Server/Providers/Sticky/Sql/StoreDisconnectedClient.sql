DELETE FROM dbo.WebSyncSubscriptions WHERE ClientId = @clientId AND DomainKey = @domainKey;
DELETE FROM dbo.WebSyncBinds WHERE ClientId = @clientId AND DomainKey = @domainKey;
DELETE FROM dbo.WebSyncClients WHERE ClientId = @clientId AND DomainKey = @domainKey;
