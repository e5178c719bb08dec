-- @channels: <c>channel</c>...; returns 1 once subscribed, 0 for an unknown client.
SET NOCOUNT ON;
IF NOT EXISTS (SELECT 1 FROM dbo.WebSyncStatelessClients WHERE ClientId = @clientId)
BEGIN
    SELECT 0;
    RETURN;
END
INSERT INTO dbo.WebSyncStatelessSubscriptions (ClientId, DomainKey, Channel)
SELECT DISTINCT @clientId, @domainKey, x.n.value('.', 'nvarchar(400)')
FROM @channels.nodes('/c') AS x(n)
WHERE NOT EXISTS (SELECT 1 FROM dbo.WebSyncStatelessSubscriptions s
                  WHERE s.ClientId = @clientId AND s.Channel = x.n.value('.', 'nvarchar(400)'));
UPDATE dbo.WebSyncStatelessClients SET LastActivity = GETUTCDATE() WHERE ClientId = @clientId;
SELECT 1;
