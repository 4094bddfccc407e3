namespace VideoOS.Platform.AccessControl.TypeCategories
{
    /// <summary>
    /// Provides keys to built-in properties for zones and zone types.
    /// </summary>
    public sealed class ACBuiltInZonesProperties
    {
        /// <summary>
        /// The key/identifier for the zone property giving the ID of the zone.
        /// </summary>
        public static readonly string ZoneId = "BuiltInZoneProperties.ZoneId";
    }
}
