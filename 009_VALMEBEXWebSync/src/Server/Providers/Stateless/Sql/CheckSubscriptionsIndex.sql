IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = N'IX_WebSyncStatelessSubscriptions_Channel')
CREATE INDEX IX_WebSyncStatelessSubscriptions_Channel ON dbo.WebSyncStatelessSubscriptions (Channel, DomainKey);
