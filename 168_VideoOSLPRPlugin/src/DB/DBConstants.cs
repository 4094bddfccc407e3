namespace VideoOS.LPR.Plugin.DB
{
    /// <summary>
    /// Registry locations and the value name that hold the database connection string.
    /// </summary>
    public static class DBConstants
    {
        /// <summary>
        /// Install registry location on 32-bit
        /// </summary>
        public static string InstallRegistryLocation
        {
            get { return @"SOFTWARE\Calbevia\MeltaLio Event Server"; }
        }

        /// <summary>
        /// Install registry location on 64-bit
        /// </summary>
        public static string InstallRegistryLocation64Bit
        {
            get { return @"SOFTWARE\Wow6432Node\Calbevia\MeltaLio Event Server"; }
        }

        /// <summary>
        /// Connection string registry key
        /// </summary>
        public static string ConnectionStringKey
        {
            get { return "ConnectionString"; }
        }
    }
}
