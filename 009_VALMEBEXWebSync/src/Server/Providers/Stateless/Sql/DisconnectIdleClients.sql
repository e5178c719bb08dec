-- Clients idle for more than @allowedInactivity milliseconds: their subscriptions (ClientId, Channel),
-- their bound records (ClientId, Key, Private, ValueJson), then the clients (ClientId, DomainKey);
-- all of them are then removed.
SET NOCOUNT ON;
DECLARE @idle TABLE (ClientId char(32), DomainKey nvarchar(100));
INSERT INTO @idle (ClientId, DomainKey)
SELECT ClientId, DomainKey FROM dbo.WebSyncStatelessClients
WHERE LastActivity < DATEADD(millisecond, -@allowedInactivity, GETUTCDATE());
SELECT s.ClientId, s.Channel FROM dbo.WebSyncStatelessSubscriptions s JOIN @idle i ON s.ClientId = i.ClientId;
SELECT b.ClientId, b.[Key], b.[Private], b.ValueJson FROM dbo.WebSyncStatelessBinds b JOIN @idle i ON b.ClientId = i.ClientId;
SELECT ClientId, DomainKey FROM @idle;
DELETE s FROM dbo.WebSyncStatelessSubscriptions s JOIN @idle i ON s.ClientId = i.ClientId;
DELETE b FROM dbo.WebSyncStatelessBinds b JOIN @idle i ON b.ClientId = i.ClientId;
DELETE c FROM dbo.WebSyncStatelessClients c JOIN @idle i ON c.ClientId = i.ClientId;
