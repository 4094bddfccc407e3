namespace VideoOS.Management.Common
{
    /// <summary>
    /// Contains constants for the Property Name values for <see cref="SiteConfiguration"/>.
    /// </summary>
    public static class SitePropertyName
    {
        /// <summary>
        /// The "LastStatusHandshake" property.
        /// </summary>
        /// <remarks>A <see cref="System.DateTime"/>.</remarks>
        public const string LastStatusHandshake = "LastStatusHandshake";
        
        /// <summary>
        /// The "Type" property.
        /// </summary>
        /// <remarks>A <see cref="System.String"/>.</remarks>
        public const string Type = "Type";
        
        /// <summary>
        /// The "ConnectionState" property.
        /// </summary>
        /// <remarks>A <see cref="System.String"/>.</remarks>
        public const string ConnectionState = "ConnectionState";
        
        /// <summary>
        /// The "Addresses" property.
        /// </summary>
        /// <remarks>A <see cref="System.String"/>.</remarks>
        public const string Addresses = "Addresses";
        
        /// <summary>
        /// The "MarkedInconsistent" property.
        /// </summary>
        /// <remarks>A <see cref="System.String"/>.</remarks>
        public const string MarkedInconsistent = "MarkedInconsistent";
        
        /// <summary>
        /// The "MasterSiteId" property.
        /// </summary>
        /// <remarks>A <see cref="System.Guid"/>.</remarks>
        public const string MasterSiteId = "MasterSiteId";
        
        /// <summary>
        /// The "Version" property.
        /// </summary>
        /// <remarks>A <see cref="System.String"/>.</remarks>
        public const string Version = "Version";
        
        /// <summary>
        /// The "ServiceAccount" property.
        /// </summary>
        /// <remarks>A <see cref="System.String"/>.</remarks>
        public const string ServiceAccount = "ServiceAccount";
        
        /// <summary>
        /// The "SynchronizationStatus" property.
        /// </summary>
        /// <remarks>A <see cref="VideoOS.Management.Common.SynchronizationStatus"/>.</remarks>
        public const string SynchronizationStatus = "SynchronizationStatus";
    }
}
