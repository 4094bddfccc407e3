/*
 * Holds the names the database layer relies on: a registry location for the connection string,
 * four stored procedures, and the parameter and column names they use. AddMessages takes its rows
 * through one table-valued parameter of type dbo.CUDAMessages with three columns, and GetMessages
 * reads back columns with the same three names. These strings must match the database objects
 * exactly, since they are passed by name.
 */
namespace VideoOS.CUDAPlugin.Database
{
    internal static class DatabaseConstants
    {
        /// <summary>
        /// Registry key path paired with ConnectionStringRegistryValue below.
        /// </summary>
        public const string EventServerRegistryKey = @"SOFTWARE\Calbevia\MeltaLio Event Server";
        public const string ConnectionStringRegistryValue = @"ConnectionString";
        public const string ExceptionPrefix = @"CudaDatabaseManager: Failed to execute database procedure";

        public const string AddMessagesStoredProcedure = "[CUDAPlugin].[AddMessages]";
        public const string DeleteAllMessagesStoredProcedure = "[CUDAPlugin].[DeleteAllMessages]";
        public const string GetMessagesStoredProcedure = "[CUDAPlugin].[GetMessages]";
        public const string UpdateIntervalStoredProcedure = "[CUDAPlugin].[UpdateInterval]";

        /// <summary>
        /// Table-valued parameter of AddMessagesStoredProcedure, typed as AddMessagesTableType.
        /// </summary>
        public const string AddMessagesParameter1 = "@newMessages";

        public const string AddMessagesTableType = "dbo.CUDAMessages";

        public const string AddMessagesTableTypeColumn1 = "CUDAInfo";

        public const string AddMessagesTableTypeColumn2 = "SourceId";

        public const string AddMessagesTableTypeColumn3 = "EventId";

        /// <summary>
        /// Result columns read from GetMessages; they repeat the AddMessages column names.
        /// </summary>
        public const string GetMessagesTableColumn1 = "CUDAInfo";

        public const string GetMessagesTableColumn2 = "SourceId";

        public const string GetMessagesTableColumn3 = "EventId";

        /// <summary>
        /// Parameter of UpdateIntervalStoredProcedure.
        /// </summary>
        public const string UpdateIntervalParameter1 = @"@Interval";
    }
}
