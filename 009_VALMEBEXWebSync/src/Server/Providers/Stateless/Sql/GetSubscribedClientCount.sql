SELECT COUNT(*) FROM dbo.WebSyncStatelessSubscriptions WHERE Channel = @channel AND DomainKey = @domainKey;
