namespace VideoOS.Management.Common
{
    /// <summary>
    /// Contains constants for the Property Name values for <see cref="TimeProfileOldConfiguration"/>.
    /// </summary>
    public static class TimeProfileOldPropertyName
    {
        /// <summary>
        /// The "Definition" property.
        /// </summary>
        /// <remarks>A <see cref="System.String"/>.</remarks>
        public const string Definition = "Definition";
        
        /// <summary>
        /// The "Type" property.
        /// </summary>
        /// <remarks>A <see cref="System.String"/>.</remarks>
        public const string Type = "Type";
        
        /// <summary>
        /// The "SunriseOffset" property.
        /// </summary>
        /// <remarks>A <see cref="System.Int32"/>.</remarks>
        public const string SunriseOffset = "SunriseOffset";
        
        /// <summary>
        /// The "SunsetOffset" property.
        /// </summary>
        /// <remarks>A <see cref="System.Int32"/>.</remarks>
        public const string SunsetOffset = "SunsetOffset";
        
        /// <summary>
        /// The "Longitude" property.
        /// </summary>
        /// <remarks>A <see cref="System.Double"/>.</remarks>
        public const string Longitude = "Longitude";
        
        /// <summary>
        /// The "Latitude" property.
        /// </summary>
        /// <remarks>A <see cref="System.Double"/>.</remarks>
        public const string Latitude = "Latitude";
        
        /// <summary>
        /// The "DisplayGpsCoordinate" property.
        /// </summary>
        /// <remarks>A <see cref="System.Boolean"/>.</remarks>
        public const string DisplayGpsCoordinate = "DisplayGPSCoordinate";
        
        /// <summary>
        /// The "DisplayTimeZone" property.
        /// </summary>
        /// <remarks>A <see cref="System.Boolean"/>.</remarks>
        public const string DisplayTimeZone = "DisplayTimeZone";
    }
}
