-- @channels: <c v="channel" />...
DELETE FROM dbo.WebSyncSubscriptions
WHERE ClientId = @clientId AND DomainKey = @domainKey
  AND Channel IN (SELECT x.n.value('@v', 'nvarchar(400)') FROM @channels.nodes('/c') AS x(n));
