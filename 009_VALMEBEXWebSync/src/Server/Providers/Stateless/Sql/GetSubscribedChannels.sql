SELECT ClientId, Channel FROM dbo.WebSyncStatelessSubscriptions WHERE ClientId = @clientId AND DomainKey = @domainKey;
