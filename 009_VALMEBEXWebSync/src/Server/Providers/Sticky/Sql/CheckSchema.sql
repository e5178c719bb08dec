IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = N'IX_WebSyncSubscriptions_Channel')
CREATE INDEX IX_WebSyncSubscriptions_Channel ON dbo.WebSyncSubscriptions (Channel, DomainKey);
IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = N'IX_WebSyncMessages_ServerName')
CREATE INDEX IX_WebSyncMessages_ServerName ON dbo.WebSyncMessages (ServerName);
