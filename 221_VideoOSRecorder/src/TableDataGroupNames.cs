namespace VideoOS.Recorder
{
    /// <summary>
    /// Data group names for tables. Default is the empty string, meaning no group.
    /// </summary>
    internal static class TableDataGroupNames
    {
        /// <summary>
        /// The data group name for EDGE STORAGE
        /// </summary>
        public const string EdgeStorage = "EDGE";

        /// <summary>
        /// The data group name for SECONDARY STORAGE
        /// </summary>
        public const string Secondary = "SECOND";

        /// <summary>
        /// The default data group name NO GROUP
        /// </summary>
        public const string Default = "";
    }
}
