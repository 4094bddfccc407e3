ALTER TABLE [Security].[Role] DROP COLUMN [Hotfix]
GO
