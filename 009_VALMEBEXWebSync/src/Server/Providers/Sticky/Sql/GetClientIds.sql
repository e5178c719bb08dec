SELECT ClientId FROM dbo.WebSyncClients WHERE DomainKey = @domainKey;
