namespace VideoOS.Management.Common
{
    /// <summary>
    /// Defines the names of configurable datamodel properties for Smart Client locations.
    /// </summary>
    /// <remarks>Used when setting ViewItemManagement.Value.Properties</remarks>
    public static class ZonePropertyName
    {
        /// <summary>
        /// The keys differ from the property names: LocationKey is "Location" and CustomDataKey is
        /// "CustomData".
        /// </summary>
        public const string LocationKey = "Location";
        public const string CustomDataKey = "CustomData";
    }
}
