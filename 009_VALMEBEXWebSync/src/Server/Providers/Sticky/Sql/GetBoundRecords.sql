SELECT [Key], [Private], ValueJson FROM dbo.WebSyncBinds WHERE ClientId = @clientId AND DomainKey = @domainKey;
