DECLARE @picked TABLE (MessageId bigint, DomainKey nvarchar(100), MessageJson nvarchar(max), IncludePublisher bit);
DELETE FROM dbo.WebSyncMessages
OUTPUT deleted.MessageId, deleted.DomainKey, deleted.MessageJson, deleted.IncludePublisher INTO @picked
WHERE ServerName = @serverName;
SELECT DomainKey, MessageJson, IncludePublisher FROM @picked ORDER BY MessageId;
