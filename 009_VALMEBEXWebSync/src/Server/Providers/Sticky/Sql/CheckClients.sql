IF OBJECT_ID(N'dbo.WebSyncClients', N'U') IS NULL
CREATE TABLE dbo.WebSyncClients (
    ClientId nvarchar(100) NOT NULL,
    DomainKey nvarchar(100) NOT NULL,
    ServerName nvarchar(200) NOT NULL,
    PRIMARY KEY (ClientId, DomainKey)
);
