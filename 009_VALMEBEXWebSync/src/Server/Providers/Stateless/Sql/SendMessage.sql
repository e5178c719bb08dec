-- The message is addressed to every client subscribed to its channel in the domain, the publisher
-- only when @includePublisher is set. Messages older than ten minutes are dropped.
SET NOCOUNT ON;
DELETE FROM dbo.WebSyncStatelessMessages WHERE Created < DATEADD(minute, -10, GETUTCDATE());
INSERT INTO dbo.WebSyncStatelessMessages (DomainKey, Channel, MessageJson, SentClientIds, ReceivedClientIds)
SELECT @domainKey, @channel, @messageJson, ISNULL((
    SELECT s.ClientId AS [text()] FROM dbo.WebSyncStatelessSubscriptions s
    WHERE s.Channel = @channel AND s.DomainKey = @domainKey
      AND (@includePublisher = 1 OR s.ClientId <> @publisherId)
    FOR XML PATH('')), ''), '';
