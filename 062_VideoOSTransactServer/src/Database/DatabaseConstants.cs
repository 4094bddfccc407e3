namespace VideoOS.Transact.Server.Database
{
    /// <summary>
    /// DatabaseConstants contains constant values used to store and retrieve data. 
    /// </summary>
    internal static class DatabaseConstants
    {
        /// <summary>
        /// The registry key for registry values.
        /// </summary>
        public const string EventServerRegistryKey = @"SOFTWARE\Calbevia\MeltaLio Event Server";
        /// <summary>
        /// Registry value containing the connection string to the database.
        /// </summary>
        public const string ConnectionStringRegistryValue = @"ConnectionString";
    }
}
