-- The LPR plug-in's schema in the event server's database: the plate lists, their plates and the
-- snapshots of the LPR cameras, with the procedures that the plug-in's query handlers call.
-- DatabaseManager runs this script at every start, in batches split at the GO lines, so each batch
-- can run again on a database that already holds its objects. Each batch ends with a semicolon:
-- the reader drops the character before the line break that precedes each GO.
IF SCHEMA_ID(N'LPR') IS NULL
    EXEC (N'CREATE SCHEMA [LPR]');
GO
IF OBJECT_ID(N'[LPR].[Lists]', N'U') IS NULL
BEGIN
    CREATE TABLE [LPR].[Lists]
    (
        [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
        [Name] NVARCHAR(110) NOT NULL,
        [IsUnregistered] BIT NOT NULL DEFAULT (0),
        [TriggerEvents] NVARCHAR(MAX) NULL,
        [Property1Name] NVARCHAR(MAX) NULL,
        [Property2Name] NVARCHAR(MAX) NULL,
        [Property3Name] NVARCHAR(MAX) NULL,
        [Property4Name] NVARCHAR(MAX) NULL,
        [Property5Name] NVARCHAR(MAX) NULL,
        [Property1DisplayOrder] SMALLINT NULL,
        [Property2DisplayOrder] SMALLINT NULL,
        [Property3DisplayOrder] SMALLINT NULL,
        [Property4DisplayOrder] SMALLINT NULL,
        [Property5DisplayOrder] SMALLINT NULL
    );
END;
GO
-- A wildcard plate holds '_' where the plate list shows '?', and matches as a LIKE pattern.
IF OBJECT_ID(N'[LPR].[Plates]', N'U') IS NULL
BEGIN
    CREATE TABLE [LPR].[Plates]
    (
        [ListId] UNIQUEIDENTIFIER NOT NULL REFERENCES [LPR].[Lists] ([Id]) ON DELETE CASCADE,
        [RegistrationNumber] NVARCHAR(50) NOT NULL,
        [IsWildcard] BIT NOT NULL,
        [Property1] NVARCHAR(MAX) NULL,
        [Property2] NVARCHAR(MAX) NULL,
        [Property3] NVARCHAR(MAX) NULL,
        [Property4] NVARCHAR(MAX) NULL,
        [Property5] NVARCHAR(MAX) NULL,
        PRIMARY KEY ([ListId], [RegistrationNumber])
    );
END;
GO
IF OBJECT_ID(N'[LPR].[Snapshots]', N'U') IS NULL
BEGIN
    CREATE TABLE [LPR].[Snapshots]
    (
        [Id] INT IDENTITY(1, 1) NOT NULL PRIMARY KEY,
        [DeviceId] UNIQUEIDENTIFIER NOT NULL,
        [ImageData] VARBINARY(MAX) NOT NULL,
        [RecognitionResult] NVARCHAR(MAX) NOT NULL
    );
END;
GO
CREATE OR ALTER PROCEDURE [LPR].[GetLicensePlateLists]
AS
BEGIN
    SET NOCOUNT ON;
    SELECT [Id], [Name], [TriggerEvents],
        [Property1Name], [Property2Name], [Property3Name], [Property4Name], [Property5Name],
        [Property1DisplayOrder], [Property2DisplayOrder], [Property3DisplayOrder], [Property4DisplayOrder], [Property5DisplayOrder]
    FROM [LPR].[Lists]
    ORDER BY [Name];
END;
GO
CREATE OR ALTER PROCEDURE [LPR].[AddList]
    @id UNIQUEIDENTIFIER,
    @name NVARCHAR(110)
AS
BEGIN
    SET NOCOUNT ON;
    INSERT INTO [LPR].[Lists] ([Id], [Name]) VALUES (@id, @name);
END;
GO
CREATE OR ALTER PROCEDURE [LPR].[AddUnregisteredList]
    @id UNIQUEIDENTIFIER,
    @name NVARCHAR(110)
AS
BEGIN
    SET NOCOUNT ON;
    IF NOT EXISTS (SELECT 1 FROM [LPR].[Lists] WHERE [Id] = @id)
        INSERT INTO [LPR].[Lists] ([Id], [Name], [IsUnregistered]) VALUES (@id, @name, 1);
END;
GO
CREATE OR ALTER PROCEDURE [LPR].[DeleteLists]
    @listIds XML
AS
BEGIN
    SET NOCOUNT ON;
    DELETE FROM [LPR].[Lists]
    WHERE [Id] IN (SELECT T.c.value(N'.', N'UNIQUEIDENTIFIER') FROM @listIds.nodes(N'/Ids/Id') AS T(c));
END;
GO
CREATE OR ALTER PROCEDURE [LPR].[RenameList]
    @id UNIQUEIDENTIFIER,
    @name NVARCHAR(110)
AS
BEGIN
    SET NOCOUNT ON;
    UPDATE [LPR].[Lists] SET [Name] = @name WHERE [Id] = @id;
END;
GO
CREATE OR ALTER PROCEDURE [LPR].[ModifyList]
    @id UNIQUEIDENTIFIER,
    @name NVARCHAR(110),
    @triggerEvents NVARCHAR(MAX),
    @property1Name NVARCHAR(MAX),
    @property2Name NVARCHAR(MAX),
    @property3Name NVARCHAR(MAX),
    @property4Name NVARCHAR(MAX),
    @property5Name NVARCHAR(MAX),
    @property1DisplayOrder SMALLINT,
    @property2DisplayOrder SMALLINT,
    @property3DisplayOrder SMALLINT,
    @property4DisplayOrder SMALLINT,
    @property5DisplayOrder SMALLINT
AS
BEGIN
    SET NOCOUNT ON;
    UPDATE [LPR].[Lists]
    SET [Name] = @name, [TriggerEvents] = @triggerEvents,
        [Property1Name] = @property1Name, [Property2Name] = @property2Name, [Property3Name] = @property3Name,
        [Property4Name] = @property4Name, [Property5Name] = @property5Name,
        [Property1DisplayOrder] = @property1DisplayOrder, [Property2DisplayOrder] = @property2DisplayOrder,
        [Property3DisplayOrder] = @property3DisplayOrder, [Property4DisplayOrder] = @property4DisplayOrder,
        [Property5DisplayOrder] = @property5DisplayOrder
    WHERE [Id] = @id;
END;
GO
CREATE OR ALTER PROCEDURE [LPR].[AddOrUpdatePlates]
    @listId UNIQUEIDENTIFIER,
    @plateInfos XML,
    @inserted INT OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @rows TABLE ([RegistrationNumber] NVARCHAR(50) NOT NULL PRIMARY KEY, [Property1] NVARCHAR(MAX),
        [Property2] NVARCHAR(MAX), [Property3] NVARCHAR(MAX), [Property4] NVARCHAR(MAX), [Property5] NVARCHAR(MAX));
    INSERT INTO @rows
    SELECT x.[Plate], MAX(x.[Prop1]), MAX(x.[Prop2]), MAX(x.[Prop3]), MAX(x.[Prop4]), MAX(x.[Prop5])
    FROM (SELECT T.c.value(N'(Plate)[1]', N'NVARCHAR(50)') AS [Plate],
              T.c.value(N'(Prop1)[1]', N'NVARCHAR(MAX)') AS [Prop1], T.c.value(N'(Prop2)[1]', N'NVARCHAR(MAX)') AS [Prop2],
              T.c.value(N'(Prop3)[1]', N'NVARCHAR(MAX)') AS [Prop3], T.c.value(N'(Prop4)[1]', N'NVARCHAR(MAX)') AS [Prop4],
              T.c.value(N'(Prop5)[1]', N'NVARCHAR(MAX)') AS [Prop5]
          FROM @plateInfos.nodes(N'/PlateInfos/PlateInfo') AS T(c)) AS x
    GROUP BY x.[Plate];
    UPDATE p
    SET p.[IsWildcard] = 0, p.[Property1] = r.[Property1], p.[Property2] = r.[Property2],
        p.[Property3] = r.[Property3], p.[Property4] = r.[Property4], p.[Property5] = r.[Property5]
    FROM [LPR].[Plates] AS p
    JOIN @rows AS r ON p.[ListId] = @listId AND p.[RegistrationNumber] = r.[RegistrationNumber];
    INSERT INTO [LPR].[Plates] ([ListId], [RegistrationNumber], [IsWildcard], [Property1], [Property2], [Property3], [Property4], [Property5])
    SELECT @listId, r.[RegistrationNumber], 0, r.[Property1], r.[Property2], r.[Property3], r.[Property4], r.[Property5]
    FROM @rows AS r
    WHERE NOT EXISTS (SELECT 1 FROM [LPR].[Plates] AS p WHERE p.[ListId] = @listId AND p.[RegistrationNumber] = r.[RegistrationNumber]);
    SET @inserted = @@ROWCOUNT;
END;
GO
CREATE OR ALTER PROCEDURE [LPR].[AddOrUpdateWildcardPlates]
    @listId UNIQUEIDENTIFIER,
    @plateInfos XML,
    @inserted INT OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @rows TABLE ([RegistrationNumber] NVARCHAR(50) NOT NULL PRIMARY KEY, [Property1] NVARCHAR(MAX),
        [Property2] NVARCHAR(MAX), [Property3] NVARCHAR(MAX), [Property4] NVARCHAR(MAX), [Property5] NVARCHAR(MAX));
    INSERT INTO @rows
    SELECT x.[Plate], MAX(x.[Prop1]), MAX(x.[Prop2]), MAX(x.[Prop3]), MAX(x.[Prop4]), MAX(x.[Prop5])
    FROM (SELECT T.c.value(N'(Plate)[1]', N'NVARCHAR(50)') AS [Plate],
              T.c.value(N'(Prop1)[1]', N'NVARCHAR(MAX)') AS [Prop1], T.c.value(N'(Prop2)[1]', N'NVARCHAR(MAX)') AS [Prop2],
              T.c.value(N'(Prop3)[1]', N'NVARCHAR(MAX)') AS [Prop3], T.c.value(N'(Prop4)[1]', N'NVARCHAR(MAX)') AS [Prop4],
              T.c.value(N'(Prop5)[1]', N'NVARCHAR(MAX)') AS [Prop5]
          FROM @plateInfos.nodes(N'/PlateInfos/PlateInfo') AS T(c)) AS x
    GROUP BY x.[Plate];
    UPDATE p
    SET p.[IsWildcard] = 1, p.[Property1] = r.[Property1], p.[Property2] = r.[Property2],
        p.[Property3] = r.[Property3], p.[Property4] = r.[Property4], p.[Property5] = r.[Property5]
    FROM [LPR].[Plates] AS p
    JOIN @rows AS r ON p.[ListId] = @listId AND p.[RegistrationNumber] = r.[RegistrationNumber];
    INSERT INTO [LPR].[Plates] ([ListId], [RegistrationNumber], [IsWildcard], [Property1], [Property2], [Property3], [Property4], [Property5])
    SELECT @listId, r.[RegistrationNumber], 1, r.[Property1], r.[Property2], r.[Property3], r.[Property4], r.[Property5]
    FROM @rows AS r
    WHERE NOT EXISTS (SELECT 1 FROM [LPR].[Plates] AS p WHERE p.[ListId] = @listId AND p.[RegistrationNumber] = r.[RegistrationNumber]);
    SET @inserted = @@ROWCOUNT;
END;
GO
CREATE OR ALTER PROCEDURE [LPR].[AddPlates]
    @listId UNIQUEIDENTIFIER,
    @plates XML,
    @inserted INT OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    INSERT INTO [LPR].[Plates] ([ListId], [RegistrationNumber], [IsWildcard])
    SELECT DISTINCT @listId, x.[Plate], 0
    FROM (SELECT T.c.value(N'.', N'NVARCHAR(50)') AS [Plate] FROM @plates.nodes(N'/Plates/Plate') AS T(c)) AS x
    WHERE NOT EXISTS (SELECT 1 FROM [LPR].[Plates] AS p WHERE p.[ListId] = @listId AND p.[RegistrationNumber] = x.[Plate]);
    SET @inserted = @@ROWCOUNT;
END;
GO
CREATE OR ALTER PROCEDURE [LPR].[AddWildcardPlates]
    @listId UNIQUEIDENTIFIER,
    @plates XML,
    @inserted INT OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    INSERT INTO [LPR].[Plates] ([ListId], [RegistrationNumber], [IsWildcard])
    SELECT DISTINCT @listId, x.[Plate], 1
    FROM (SELECT T.c.value(N'.', N'NVARCHAR(50)') AS [Plate] FROM @plates.nodes(N'/Plates/Plate') AS T(c)) AS x
    WHERE NOT EXISTS (SELECT 1 FROM [LPR].[Plates] AS p WHERE p.[ListId] = @listId AND p.[RegistrationNumber] = x.[Plate]);
    SET @inserted = @@ROWCOUNT;
END;
GO
CREATE OR ALTER PROCEDURE [LPR].[DeletePlates]
    @listId UNIQUEIDENTIFIER,
    @plates XML,
    @deleted INT OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    DELETE FROM [LPR].[Plates]
    WHERE [ListId] = @listId
        AND [RegistrationNumber] IN (SELECT T.c.value(N'.', N'NVARCHAR(50)') FROM @plates.nodes(N'/Plates/Plate') AS T(c));
    SET @deleted = @@ROWCOUNT;
END;
GO
CREATE OR ALTER PROCEDURE [LPR].[ClearPlates]
    @listId UNIQUEIDENTIFIER,
    @deleted INT OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    DELETE FROM [LPR].[Plates] WHERE [ListId] = @listId;
    SET @deleted = @@ROWCOUNT;
END;
GO
-- @from is the number of plates to pass over, in the order of their registration numbers.
CREATE OR ALTER PROCEDURE [LPR].[GetLicensePlates]
    @listId UNIQUEIDENTIFIER,
    @from INT,
    @count INT,
    @filter NVARCHAR(50) = NULL
AS
BEGIN
    SET NOCOUNT ON;
    SELECT x.[RegistrationNumber],
        l.[Property1Name], l.[Property2Name], l.[Property3Name], l.[Property4Name], l.[Property5Name],
        x.[Property1], x.[Property2], x.[Property3], x.[Property4], x.[Property5]
    FROM (SELECT [ListId], [RegistrationNumber], [Property1], [Property2], [Property3], [Property4], [Property5],
              ROW_NUMBER() OVER (ORDER BY [RegistrationNumber]) AS [RowNumber]
          FROM [LPR].[Plates]
          WHERE [ListId] = @listId AND (@filter IS NULL OR [RegistrationNumber] LIKE @filter)) AS x
    JOIN [LPR].[Lists] AS l ON l.[Id] = x.[ListId]
    WHERE x.[RowNumber] > @from AND x.[RowNumber] - @from <= @count
    ORDER BY x.[RowNumber];
END;
GO
CREATE OR ALTER PROCEDURE [LPR].[GetLicensePlateCount]
    @listId UNIQUEIDENTIFIER,
    @filter NVARCHAR(50) = NULL,
    @count INT OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    SELECT @count = COUNT(*)
    FROM [LPR].[Plates]
    WHERE [ListId] = @listId AND (@filter IS NULL OR [RegistrationNumber] LIKE @filter);
END;
GO
-- One row for each list that holds a given plate, and one row for the unregistered list.
CREATE OR ALTER PROCEDURE [LPR].[LookupLicensePlates]
    @plates XML
AS
BEGIN
    SET NOCOUNT ON;
    SELECT l.[Id], l.[Name], l.[TriggerEvents], m.[LookupPlate]
    FROM (SELECT DISTINCT p.[ListId], x.[Plate] AS [LookupPlate]
          FROM (SELECT DISTINCT T.c.value(N'.', N'NVARCHAR(50)') AS [Plate] FROM @plates.nodes(N'/Plates/Plate') AS T(c)) AS x
          JOIN [LPR].[Plates] AS p
              ON p.[RegistrationNumber] = x.[Plate] OR (p.[IsWildcard] = 1 AND x.[Plate] LIKE p.[RegistrationNumber])) AS m
    JOIN [LPR].[Lists] AS l ON l.[Id] = m.[ListId]
    UNION ALL
    SELECT [Id], [Name], [TriggerEvents], NULL
    FROM [LPR].[Lists]
    WHERE [IsUnregistered] = 1;
END;
GO
-- One row for each plate found on its list, and one row with no plate for a list that holds none.
CREATE OR ALTER PROCEDURE [LPR].[LookupLicensePlatesOnLists]
    @lookupPlates XML
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @lookups TABLE ([Plate] NVARCHAR(50) NOT NULL, [ListId] UNIQUEIDENTIFIER NOT NULL);
    INSERT INTO @lookups ([Plate], [ListId])
    SELECT DISTINCT T.c.value(N'(Plate)[1]', N'NVARCHAR(50)'), T.c.value(N'(ListId)[1]', N'UNIQUEIDENTIFIER')
    FROM @lookupPlates.nodes(N'/PlateLookups/PlateLookup') AS T(c);
    SELECT l.[Id], l.[Name], l.[TriggerEvents],
        l.[Property1Name], l.[Property2Name], l.[Property3Name], l.[Property4Name], l.[Property5Name],
        l.[Property1DisplayOrder], l.[Property2DisplayOrder], l.[Property3DisplayOrder], l.[Property4DisplayOrder], l.[Property5DisplayOrder],
        m.[LookupPlate], m.[Property1], m.[Property2], m.[Property3], m.[Property4], m.[Property5]
    FROM [LPR].[Lists] AS l
    LEFT JOIN (SELECT k.[ListId], k.[Plate] AS [LookupPlate], p.[Property1], p.[Property2], p.[Property3], p.[Property4], p.[Property5]
               FROM @lookups AS k
               JOIN [LPR].[Plates] AS p ON p.[ListId] = k.[ListId]
                   AND (p.[RegistrationNumber] = k.[Plate] OR (p.[IsWildcard] = 1 AND k.[Plate] LIKE p.[RegistrationNumber]))) AS m
        ON m.[ListId] = l.[Id]
    WHERE l.[Id] IN (SELECT [ListId] FROM @lookups);
END;
GO
CREATE OR ALTER PROCEDURE [LPR].[WriteSnapshot]
    @DeviceId UNIQUEIDENTIFIER,
    @ImageData VARBINARY(MAX),
    @RecognitionResult NVARCHAR(MAX)
AS
BEGIN
    SET NOCOUNT ON;
    INSERT INTO [LPR].[Snapshots] ([DeviceId], [ImageData], [RecognitionResult])
    VALUES (@DeviceId, @ImageData, @RecognitionResult);
END;
GO
CREATE OR ALTER PROCEDURE [LPR].[DeleteSnapshots]
    @DeviceId UNIQUEIDENTIFIER
AS
BEGIN
    SET NOCOUNT ON;
    DELETE FROM [LPR].[Snapshots] WHERE [DeviceId] = @DeviceId;
END;
GO
-- The device's snapshots in the order they were written, @Count from @StartIndex (0 is the first);
-- @More tells whether more follow.
CREATE OR ALTER PROCEDURE [LPR].[ReadSnapshots]
    @DeviceId UNIQUEIDENTIFIER,
    @StartIndex INT,
    @Count INT,
    @More BIT OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    SELECT x.[ImageData], x.[RecognitionResult]
    FROM (SELECT [ImageData], [RecognitionResult], ROW_NUMBER() OVER (ORDER BY [Id]) AS [RowNumber]
          FROM [LPR].[Snapshots]
          WHERE [DeviceId] = @DeviceId) AS x
    WHERE x.[RowNumber] > @StartIndex AND x.[RowNumber] - @StartIndex <= @Count
    ORDER BY x.[RowNumber];
    SET @More = CASE WHEN (SELECT COUNT_BIG(*) FROM [LPR].[Snapshots] WHERE [DeviceId] = @DeviceId) - @StartIndex > @Count
        THEN 1 ELSE 0 END;
END;
GO
