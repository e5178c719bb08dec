IF OBJECT_ID(N'dbo.WebSyncSubscriptions', N'U') IS NULL
CREATE TABLE dbo.WebSyncSubscriptions (
    ClientId nvarchar(100) NOT NULL,
    DomainKey nvarchar(100) NOT NULL,
    Channel nvarchar(400) NOT NULL,
    PRIMARY KEY (ClientId, DomainKey, Channel)
);
