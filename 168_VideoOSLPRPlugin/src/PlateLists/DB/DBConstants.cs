namespace VideoOS.LPR.Plugin.PlateLists.DB
{
    //Class for constants, the simple one at the moment but it's for cleanup in other classes
    public static class DBConstants
    {
        //Registry settings
        public static string InstallRegistryLocation => "SOFTWARE\\Calbevia\\MeltaLio Event Server";
        /// <summary>
        /// This path is where 32-bit keys appear in the 64-bit registry view.
        /// </summary>
        public static string InstallRegistryLocation64Bit => "SOFTWARE\\Wow6432Node\\Calbevia\\MeltaLio Event Server";
        public static string ConnectionStringKey => "ConnectionString";
    }
}
