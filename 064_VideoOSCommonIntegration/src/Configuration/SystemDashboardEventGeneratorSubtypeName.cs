namespace VideoOS.Common.Integration.Configuration
{
    /// <summary>
    /// Subtype names and well known ids for different system dashboard objects
    /// </summary>
    public static class SystemDashboardEventGeneratorSubtypeName
    {
        /// <summary>
        /// This must be kept in synch with SystemDashboardSubtype.cs
        /// </summary>
        public static readonly string Server = "Server";

        /// <summary>
        /// This must be kept in synch with SystemDashboardSubtype.cs
        /// </summary>
        public static readonly string Disk = "Disk";

        /// <summary>
        /// This must be kept in synch with SystemDashboardSubtype.cs
        /// </summary>
        public static readonly string Storage = "Storage";

        /// <summary>
        /// This must be kept in synch with SystemDashboardSubtype.cs
        /// </summary>
        public static readonly string Device = "Device";
    }
}
