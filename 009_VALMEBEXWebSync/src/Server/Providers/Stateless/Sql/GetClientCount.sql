SELECT COUNT(*) FROM dbo.WebSyncStatelessClients WHERE DomainKey = @domainKey;
