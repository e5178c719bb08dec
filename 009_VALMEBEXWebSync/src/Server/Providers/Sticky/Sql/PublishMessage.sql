-- One copy for every registered server; each server picks up its own.
INSERT INTO dbo.WebSyncMessages (ServerName, DomainKey, MessageJson, IncludePublisher)
SELECT ServerName, @domainKey, @messageJson, @includePublisher FROM dbo.WebSyncServers;
