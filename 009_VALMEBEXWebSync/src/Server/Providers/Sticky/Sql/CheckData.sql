-- Drops what belongs to servers that stopped sending heartbeats, and clients left without a server.
DELETE FROM dbo.WebSyncMessages WHERE ServerName NOT IN (SELECT ServerName FROM dbo.WebSyncServers WHERE LastHeartbeat > DATEADD(minute, -5, GETUTCDATE()));
DELETE FROM dbo.WebSyncServers WHERE LastHeartbeat <= DATEADD(minute, -5, GETUTCDATE());
DELETE FROM dbo.WebSyncClients WHERE ServerName NOT IN (SELECT ServerName FROM dbo.WebSyncServers);
DELETE s FROM dbo.WebSyncSubscriptions s WHERE NOT EXISTS (SELECT 1 FROM dbo.WebSyncClients c WHERE c.ClientId = s.ClientId AND c.DomainKey = s.DomainKey);
DELETE b FROM dbo.WebSyncBinds b WHERE NOT EXISTS (SELECT 1 FROM dbo.WebSyncClients c WHERE c.ClientId = b.ClientId AND c.DomainKey = b.DomainKey);
