namespace VideoOS.Management.Common
{
    /// <summary>
    /// Contains constants for the Property Name values for <see cref="StorageInformationConfiguration"/>.
    /// </summary>
    public static class StorageInformationPropertyName
    {
        /// <summary>
        /// The "AvailableSpace" property.
        /// </summary>
        /// <remarks>A <see cref="System.String"/>.</remarks>
        public const string AvailableSpace = "AvailableSpace";
        
        /// <summary>
        /// The "UsedSpace" property.
        /// </summary>
        /// <remarks>A <see cref="System.String"/>.</remarks>
        public const string UsedSpace = "UsedSpace";
        
        /// <summary>
        /// The "LockedUsedSpace" property.
        /// </summary>
        /// <remarks>A <see cref="System.String"/>.</remarks>
        public const string LockedUsedSpace = "LockedUsedSpace";
        
        /// <summary>
        /// The "LastUpdated" property.
        /// </summary>
        /// <remarks>A <see cref="System.DateTime"/>.</remarks>
        public const string LastUpdated = "LastUpdated";
        
        /// <summary>
        /// The "AnyTablesWithData" property.
        /// </summary>
        /// <remarks>A <see cref="VideoOS.Management.Common.TableContainsAnyData"/>.</remarks>
        public const string AnyTablesWithData = "AnyTablesWithData";
        
        /// <summary>
        /// The "IsAvailable" property.
        /// </summary>
        /// <remarks>A <see cref="System.Boolean"/>.</remarks>
        public const string IsAvailable = "IsAvailable";
    }
}
