IF OBJECT_ID(N'dbo.WebSyncStatelessSubscriptions', N'U') IS NULL
CREATE TABLE dbo.WebSyncStatelessSubscriptions (
    ClientId char(32) NOT NULL,
    DomainKey nvarchar(100) NOT NULL,
    Channel nvarchar(400) NOT NULL,
    PRIMARY KEY (ClientId, Channel)
);
