SELECT Channel FROM dbo.WebSyncSubscriptions WHERE ClientId = @clientId AND DomainKey = @domainKey;
