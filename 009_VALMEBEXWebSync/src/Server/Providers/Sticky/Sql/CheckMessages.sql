IF OBJECT_ID(N'dbo.WebSyncMessages', N'U') IS NULL
CREATE TABLE dbo.WebSyncMessages (
    MessageId bigint IDENTITY(1,1) NOT NULL PRIMARY KEY,
    ServerName nvarchar(200) NOT NULL,
    DomainKey nvarchar(100) NOT NULL,
    MessageJson nvarchar(max) NOT NULL,
    IncludePublisher bit NOT NULL,
    Created datetime NOT NULL DEFAULT GETUTCDATE()
);
