UPDATE [Security].[Role] SET [Hotfix] = 2
