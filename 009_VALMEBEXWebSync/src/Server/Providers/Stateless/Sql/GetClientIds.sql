SELECT ClientId FROM dbo.WebSyncStatelessClients WHERE DomainKey = @domainKey;
