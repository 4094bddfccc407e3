namespace VideoOS.Management.Common
{
    /// <summary>
    /// Contains constants for the Property Name values for <see cref="MonitorPresetConfiguration"/>.
    /// </summary>
    public static class MonitorPresetPropertyName
    {
        /// <summary>
        /// The "DefinitionXml" property.
        /// </summary>
        /// <remarks>A <see cref="System.String"/>.</remarks>
        public const string DefinitionXml = "DefinitionXml";
        
        /// <summary>
        /// The "VideoWallPresetId" property.
        /// </summary>
        /// <remarks>A <see cref="System.Guid"/>.</remarks>
        public const string VideoWallPresetId = "VideoWallPresetId";
        
        /// <summary>
        /// The "MonitorId" property.
        /// </summary>
        /// <remarks>A <see cref="System.Guid"/>.</remarks>
        public const string MonitorId = "MonitorId";
        
        /// <summary>
        /// The "VideoWallId" property.
        /// </summary>
        /// <remarks>A <see cref="System.Guid"/>.</remarks>
        public const string VideoWallId = "VideoWallId";
    }
}
