-- SentClientIds and ReceivedClientIds hold 32-character client ids back to back.
IF OBJECT_ID(N'dbo.WebSyncStatelessMessages', N'U') IS NULL
CREATE TABLE dbo.WebSyncStatelessMessages (
    MessageId bigint IDENTITY(1,1) NOT NULL PRIMARY KEY,
    DomainKey nvarchar(100) NOT NULL,
    Channel nvarchar(400) NOT NULL,
    MessageJson nvarchar(max) NOT NULL,
    SentClientIds varchar(max) NOT NULL,
    ReceivedClientIds varchar(max) NOT NULL DEFAULT '',
    Created datetime NOT NULL DEFAULT GETUTCDATE()
);
