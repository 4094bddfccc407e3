namespace VideoOS.Management.Common
{
    /// <summary>
    /// Contains constants for the Property Name values for <see cref="SystemDashboardConfiguration"/>.
    /// </summary>
    public static class SystemDashboardConfigurationPropertyName
    {
        /// <summary>
        /// The "DashboardId" property.
        /// </summary>
        /// <remarks>A <see cref="System.Guid"/>.</remarks>
        public const string DashboardId = "DashboardId";
        
        /// <summary>
        /// The "EventTypes" property.
        /// </summary>
        /// <remarks>A <see cref="System.String"/>.</remarks>
        public const string EventTypes = "EventTypes";
        
        /// <summary>
        /// The "StateSourceType" property.
        /// </summary>
        /// <remarks>A <see cref="System.String"/>.</remarks>
        public const string StateSourceType = "StateSourceType";
        
        /// <summary>
        /// The "SingleStateSourceId" property.
        /// </summary>
        /// <remarks>A <see cref="System.Guid"/>.</remarks>
        public const string SingleStateSourceId = "SingleStateSourceId";
        
        /// <summary>
        /// The "Position" property.
        /// </summary>
        /// <remarks>A <see cref="System.Int32"/>.</remarks>
        public const string Position = "Position";
    }
}
