UPDATE [Security].[Role] SET [Hotfix] = 1
GO
