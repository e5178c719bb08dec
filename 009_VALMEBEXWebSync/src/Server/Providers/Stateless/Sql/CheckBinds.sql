IF OBJECT_ID(N'dbo.WebSyncStatelessBinds', N'U') IS NULL
CREATE TABLE dbo.WebSyncStatelessBinds (
    ClientId char(32) NOT NULL,
    [Key] nvarchar(400) NOT NULL,
    [Private] bit NOT NULL,
    ValueJson nvarchar(max) NULL,
    PRIMARY KEY (ClientId, [Key])
);
