-- Queues the message for every client subscribed to its channel in the domain, the publisher only
-- when @includePublisher is set; messages left undelivered for ten minutes are dropped.
SET NOCOUNT ON;
DELETE FROM dbo.WebSyncStatelessClientMessages WHERE Created < DATEADD(minute, -10, GETUTCDATE());
INSERT INTO dbo.WebSyncStatelessClientMessages (ClientId, MessageJson)
SELECT s.ClientId, @messageJson
FROM dbo.WebSyncStatelessSubscriptions s
WHERE s.Channel = @channel AND s.DomainKey = @domainKey
  AND (@includePublisher = 1 OR s.ClientId <> @publisherId);
