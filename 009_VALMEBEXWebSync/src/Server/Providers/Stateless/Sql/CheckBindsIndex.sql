IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = N'IX_WebSyncStatelessBinds_ClientId')
CREATE INDEX IX_WebSyncStatelessBinds_ClientId ON dbo.WebSyncStatelessBinds (ClientId);
