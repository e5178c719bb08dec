-- @records: <r k="key" p="0|1" v="valueJson" />...
DECLARE @records_t TABLE ([Key] nvarchar(400), [Private] bit, ValueJson nvarchar(max));
INSERT INTO @records_t ([Key], [Private], ValueJson)
SELECT x.n.value('@k', 'nvarchar(400)'), CASE WHEN x.n.value('@p', 'nvarchar(1)') = '1' THEN 1 ELSE 0 END, x.n.value('@v', 'nvarchar(max)')
FROM @records.nodes('/r') AS x(n);

UPDATE b SET b.[Private] = r.[Private], b.ValueJson = r.ValueJson
FROM dbo.WebSyncBinds b JOIN @records_t r ON b.[Key] = r.[Key]
WHERE b.ClientId = @clientId AND b.DomainKey = @domainKey;

INSERT INTO dbo.WebSyncBinds (ClientId, DomainKey, [Key], [Private], ValueJson)
SELECT @clientId, @domainKey, r.[Key], r.[Private], r.ValueJson FROM @records_t r
WHERE NOT EXISTS (SELECT 1 FROM dbo.WebSyncBinds b WHERE b.ClientId = @clientId AND b.DomainKey = @domainKey AND b.[Key] = r.[Key]);
