SELECT COUNT(*) FROM dbo.WebSyncSubscriptions WHERE Channel = @channel AND DomainKey = @domainKey;
