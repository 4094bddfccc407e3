namespace VideoOS.Server.Admin.Utilities
{
    /// <summary>
    /// Settings for connecting to a database.
    /// </summary>
    internal class SqlConnectionSettings
    {
        /// <summary>
        /// Database's data source or server.
        /// </summary>
        public string DataSourceName { get; set; }
        /// <summary>
        /// Database name.
        /// </summary>
        public string DatabaseName { get; set; }
        /// <summary>
        /// The entire connection string.
        /// </summary>
        public string ConnectionString { get; set; }
    }
}
