namespace VideoOS.Management.Common
{
    /// <summary>
    /// Contains constants for the Property Name values for <see cref="PtzPresetConfiguration"/>.
    /// </summary>
    public static class PtzPresetPropertyName
    {
        /// <summary>
        /// The "DevicePreset" property.
        /// </summary>
        /// <remarks>A <see cref="System.String"/>.</remarks>
        public const string DevicePreset = "DevicePreset";
        
        /// <summary>
        /// The "DefaultPreset" property.
        /// </summary>
        /// <remarks>A <see cref="System.Boolean"/>.</remarks>
        public const string DefaultPreset = "DefaultPreset";
        
        /// <summary>
        /// The "Pan" property.
        /// </summary>
        /// <remarks>A <see cref="VideoOS.Platform.PtzRangeFloat"/>.</remarks>
        public const string Pan = "Pan";
        
        /// <summary>
        /// The "Tilt" property.
        /// </summary>
        /// <remarks>A <see cref="VideoOS.Platform.PtzRangeFloat"/>.</remarks>
        public const string Tilt = "Tilt";
        
        /// <summary>
        /// The "Zoom" property.
        /// </summary>
        /// <remarks>A <see cref="VideoOS.Platform.PtzRangeFloat"/>.</remarks>
        public const string Zoom = "Zoom";
        
        /// <summary>
        /// The "DevicePresetInternalId" property.
        /// </summary>
        /// <remarks>A <see cref="System.Int32"/>.</remarks>
        public const string DevicePresetInternalId = "DevicePresetInternalId";
    }
}
