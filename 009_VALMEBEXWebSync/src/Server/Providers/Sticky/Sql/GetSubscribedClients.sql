-- One row per client and bound record; a client with no records comes with a null key.
SELECT s.ClientId, b.[Key], b.[Private], b.ValueJson
FROM dbo.WebSyncSubscriptions s
LEFT JOIN dbo.WebSyncBinds b ON b.ClientId = s.ClientId AND b.DomainKey = s.DomainKey
WHERE s.Channel = @channel AND s.DomainKey = @domainKey;
