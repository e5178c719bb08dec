-- Only the client row counts towards the rows affected.
SET NOCOUNT ON;
DELETE FROM dbo.WebSyncStatelessSubscriptions WHERE ClientId = @clientId;
DELETE FROM dbo.WebSyncStatelessBinds WHERE ClientId = @clientId;
SET NOCOUNT OFF;
DELETE FROM dbo.WebSyncStatelessClients WHERE ClientId = @clientId;
