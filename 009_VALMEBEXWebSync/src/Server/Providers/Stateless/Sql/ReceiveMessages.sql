-- @updates: <u><i>messageId</i><n>newly received client ids</n></u>...
SET NOCOUNT ON;
UPDATE m SET m.ReceivedClientIds = m.ReceivedClientIds + u.n.value('(n)[1]', 'varchar(max)')
FROM dbo.WebSyncStatelessMessages m
JOIN @updates.nodes('/u') AS u(n) ON m.MessageId = u.n.value('(i)[1]', 'bigint');
DELETE FROM dbo.WebSyncStatelessMessages WHERE LEN(ReceivedClientIds) >= LEN(SentClientIds);
