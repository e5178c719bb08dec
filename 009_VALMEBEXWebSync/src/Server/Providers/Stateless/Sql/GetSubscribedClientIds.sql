SELECT ClientId FROM dbo.WebSyncStatelessSubscriptions WHERE Channel = @channel AND DomainKey = @domainKey;
