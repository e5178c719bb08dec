-- @clientIds: <i>clientId</i>...; returns (Id, ClientId, MessageJson) of their queued messages,
-- which are removed as they are handed out.
SET NOCOUNT ON;
DECLARE @picked TABLE (Id bigint, ClientId char(32), MessageJson nvarchar(max));
DELETE m
OUTPUT deleted.Id, deleted.ClientId, deleted.MessageJson INTO @picked
FROM dbo.WebSyncStatelessClientMessages m
WHERE m.ClientId IN (SELECT x.n.value('.', 'char(32)') FROM @clientIds.nodes('/i') AS x(n));
SELECT Id, RTRIM(ClientId), MessageJson FROM @picked ORDER BY Id;
