DELETE FROM dbo.WebSyncMessages WHERE MessageId IN (@ids)
