SELECT COUNT(*) FROM dbo.WebSyncClients WHERE DomainKey = @domainKey;
