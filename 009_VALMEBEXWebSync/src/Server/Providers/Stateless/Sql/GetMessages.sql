SELECT MessageId, MessageJson, SentClientIds, ReceivedClientIds
FROM dbo.WebSyncStatelessMessages
WHERE LEN(ReceivedClientIds) < LEN(SentClientIds)
ORDER BY MessageId;
