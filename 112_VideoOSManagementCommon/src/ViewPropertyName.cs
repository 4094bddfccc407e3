namespace VideoOS.Management.Common
{
    /// <summary>
    /// Contains constants for the Property Name values for <see cref="ViewConfiguration"/>.
    /// </summary>
    public static class ViewPropertyName
    {
        /// <summary>
        /// The "DefinitionXml" property.
        /// </summary>
        /// <remarks>A <see cref="System.String"/>.</remarks>
        public const string DefinitionXml = ViewItemPropertyName.DefinitionXml;
        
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
