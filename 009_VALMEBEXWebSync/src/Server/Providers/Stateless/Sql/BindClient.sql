-- @records: <r><k>key</k><p>0|1</p><v>valueJson</v></r>...; returns 1 once bound, 0 for an unknown client.
SET NOCOUNT ON;
IF NOT EXISTS (SELECT 1 FROM dbo.WebSyncStatelessClients WHERE ClientId = @clientId)
BEGIN
    SELECT 0;
    RETURN;
END
DECLARE @records_t TABLE ([Key] nvarchar(400), [Private] bit, ValueJson nvarchar(max));
INSERT INTO @records_t ([Key], [Private], ValueJson)
SELECT x.n.value('(k)[1]', 'nvarchar(400)'), x.n.value('(p)[1]', 'bit'), x.n.value('(v)[1]', 'nvarchar(max)')
FROM @records.nodes('/r') AS x(n);
UPDATE b SET b.[Private] = r.[Private], b.ValueJson = r.ValueJson
FROM dbo.WebSyncStatelessBinds b JOIN @records_t r ON b.[Key] = r.[Key]
WHERE b.ClientId = @clientId;
INSERT INTO dbo.WebSyncStatelessBinds (ClientId, [Key], [Private], ValueJson)
SELECT @clientId, r.[Key], r.[Private], r.ValueJson FROM @records_t r
WHERE NOT EXISTS (SELECT 1 FROM dbo.WebSyncStatelessBinds b WHERE b.ClientId = @clientId AND b.[Key] = r.[Key]);
UPDATE dbo.WebSyncStatelessClients SET LastActivity = GETUTCDATE() WHERE ClientId = @clientId;
SELECT 1;
