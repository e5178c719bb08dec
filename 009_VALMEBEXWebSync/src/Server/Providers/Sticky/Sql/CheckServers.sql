IF OBJECT_ID(N'dbo.WebSyncServers', N'U') IS NULL
CREATE TABLE dbo.WebSyncServers (
    ServerName nvarchar(200) NOT NULL PRIMARY KEY,
    LastHeartbeat datetime NOT NULL DEFAULT GETUTCDATE()
);
