-- @records: <r><k>key</k>...</r>...; first result 1 (0 for an unknown client), then the removed records.
SET NOCOUNT ON;
IF NOT EXISTS (SELECT 1 FROM dbo.WebSyncStatelessClients WHERE ClientId = @clientId)
BEGIN
    SELECT 0;
    RETURN;
END
SELECT 1;
DELETE FROM dbo.WebSyncStatelessBinds
OUTPUT deleted.[Key], deleted.[Private], deleted.ValueJson
WHERE ClientId = @clientId
  AND [Key] IN (SELECT x.n.value('(k)[1]', 'nvarchar(400)') FROM @records.nodes('/r') AS x(n));
UPDATE dbo.WebSyncStatelessClients SET LastActivity = GETUTCDATE() WHERE ClientId = @clientId;
