-- @channels: <c>channel</c>...; returns 1 once unsubscribed, 0 for an unknown client.
SET NOCOUNT ON;
IF NOT EXISTS (SELECT 1 FROM dbo.WebSyncStatelessClients WHERE ClientId = @clientId)
BEGIN
    SELECT 0;
    RETURN;
END
DELETE FROM dbo.WebSyncStatelessSubscriptions
WHERE ClientId = @clientId
  AND Channel IN (SELECT x.n.value('.', 'nvarchar(400)') FROM @channels.nodes('/c') AS x(n));
UPDATE dbo.WebSyncStatelessClients SET LastActivity = GETUTCDATE() WHERE ClientId = @clientId;
SELECT 1;
