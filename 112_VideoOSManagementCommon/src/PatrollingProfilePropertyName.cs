namespace VideoOS.Management.Common
{
    /// <summary>
    /// Contains constants for the Property Name values for <see cref="PatrollingProfileConfiguration"/>.
    /// </summary>
    public static class PatrollingProfilePropertyName
    {
        /// <summary>
        /// The "CameraDeviceId" property.
        /// </summary>
        /// <remarks>A <see cref="System.Guid"/>.</remarks>
        public const string CameraDeviceId = "CameraDeviceId";
        
        /// <summary>
        /// The "DefinitionXml" property.
        /// </summary>
        /// <remarks>A <see cref="System.String"/>.</remarks>
        public const string DefinitionXml = "DefinitionXml";
    }
}
