-- One row per message and recipient client.
IF OBJECT_ID(N'dbo.WebSyncStatelessClientMessages', N'U') IS NULL
CREATE TABLE dbo.WebSyncStatelessClientMessages (
    Id bigint IDENTITY(1,1) NOT NULL PRIMARY KEY,
    ClientId char(32) NOT NULL,
    MessageJson nvarchar(max) NOT NULL,
    Created datetime NOT NULL DEFAULT GETUTCDATE()
);
IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = N'IX_WebSyncStatelessClientMessages_ClientId')
CREATE INDEX IX_WebSyncStatelessClientMessages_ClientId ON dbo.WebSyncStatelessClientMessages (ClientId);
