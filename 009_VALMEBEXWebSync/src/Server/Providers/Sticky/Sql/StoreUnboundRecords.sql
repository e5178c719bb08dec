-- @records: <r k="key" p="0|1" v="valueJson" />...
DELETE FROM dbo.WebSyncBinds
WHERE ClientId = @clientId AND DomainKey = @domainKey
  AND [Key] IN (SELECT x.n.value('@k', 'nvarchar(400)') FROM @records.nodes('/r') AS x(n));
