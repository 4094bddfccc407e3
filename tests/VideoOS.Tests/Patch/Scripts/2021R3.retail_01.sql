UPDATE [Retail].[Store] SET [Hotfix] = 1
