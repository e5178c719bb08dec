SELECT MessageId, DomainKey, MessageJson, IncludePublisher FROM dbo.WebSyncMessages WHERE ServerName = @serverName
