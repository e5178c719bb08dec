UPDATE dbo.WebSyncServers SET LastHeartbeat = GETUTCDATE() WHERE ServerName = @serverName;
IF @@ROWCOUNT = 0
    INSERT INTO dbo.WebSyncServers (ServerName, LastHeartbeat) VALUES (@serverName, GETUTCDATE());
