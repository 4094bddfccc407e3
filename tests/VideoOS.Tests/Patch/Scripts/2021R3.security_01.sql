ALTER TABLE [Security].[Role] ADD [Hotfix] int NULL
GO
