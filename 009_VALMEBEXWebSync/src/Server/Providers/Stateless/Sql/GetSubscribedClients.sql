-- One row per client and bound record; a client with no records comes with a null key.
SELECT s.ClientId, b.[Key], b.[Private], b.ValueJson
FROM dbo.WebSyncStatelessSubscriptions s
LEFT JOIN dbo.WebSyncStatelessBinds b ON b.ClientId = s.ClientId
WHERE s.Channel = @channel AND s.DomainKey = @domainKey;
