IF OBJECT_ID(N'dbo.WebSyncBinds', N'U') IS NULL
CREATE TABLE dbo.WebSyncBinds (
    ClientId nvarchar(100) NOT NULL,
    DomainKey nvarchar(100) NOT NULL,
    [Key] nvarchar(400) NOT NULL,
    [Private] bit NOT NULL,
    ValueJson nvarchar(max) NULL,
    PRIMARY KEY (ClientId, DomainKey, [Key])
);
