IF OBJECT_ID(N'dbo.WebSyncStatelessClients', N'U') IS NULL
CREATE TABLE dbo.WebSyncStatelessClients (
    ClientId char(32) NOT NULL PRIMARY KEY,
    DomainKey nvarchar(100) NOT NULL,
    LastActivity datetime NOT NULL DEFAULT GETUTCDATE()
);
