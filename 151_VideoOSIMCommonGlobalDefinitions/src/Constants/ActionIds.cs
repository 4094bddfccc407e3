namespace VideoOS.IM.Common.GlobalDefinitions.Constants
{
    /// <summary>
    /// Constants for Authorization, points to the Action IDs for Endpoint Operations
    /// </summary>
    public static class ActionIds
    {
        /// <summary>Read Only Operation</summary>
        public const string View = "GENERIC_READ";
        /// <summary>Create Operation</summary>
        public const string Create = "GENERIC_WRITE";
        /// <summary>Update Operation</summary>
        public const string Update = "GENERIC_WRITE";
        /// <summary>Delete Operation</summary>
        public const string Delete = "GENERIC_WRITE";
    }
}
