namespace VideoOS.Management.Common
{
    /// <summary>
    /// Contains constants for the Property Name values for <see cref="RecordingServerInformationConfiguration"/>.
    /// </summary>
    public static class RecordingServerInformationPropertyName
    {
        /// <summary>
        /// The "ComputerName" property.
        /// </summary>
        /// <remarks>A <see cref="System.String"/>.</remarks>
        public const string ComputerName = "ComputerName";
        
        /// <summary>
        /// The "OSName" property.
        /// </summary>
        /// <remarks>A <see cref="System.String"/>.</remarks>
        public const string OSName = "OSName";
        
        /// <summary>
        /// The "OSBuild" property.
        /// </summary>
        /// <remarks>A <see cref="System.String"/>.</remarks>
        public const string OSBuild = "OSBuild";
        
        /// <summary>
        /// The "OSServicePack" property.
        /// </summary>
        /// <remarks>A <see cref="System.String"/>.</remarks>
        public const string OSServicePack = "OSServicePack";
        
        /// <summary>
        /// The "Language" property.
        /// </summary>
        /// <remarks>A <see cref="System.String"/>.</remarks>
        public const string Language = "Language";
        
        /// <summary>
        /// The "Processor" property.
        /// </summary>
        /// <remarks>A <see cref="System.String"/>.</remarks>
        public const string Processor = "Processor";
        
        /// <summary>
        /// The "Cores" property.
        /// </summary>
        /// <remarks>A <see cref="System.String"/>.</remarks>
        public const string Cores = "Cores";
        
        /// <summary>
        /// The "PhysicalMemory" property.
        /// </summary>
        /// <remarks>A <see cref="System.Double"/>.</remarks>
        public const string PhysicalMemory = "PhysicalMemory";
        
        /// <summary>
        /// The "DiskUsageXml" property.
        /// </summary>
        /// <remarks>A <see cref="System.String"/>.</remarks>
        public const string DiskUsageXml = "DiskUsageXml";
        
        /// <summary>
        /// The "DiskUsage" property.
        /// </summary>
        /// <remarks>A <see cref="System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<System.String, System.String>>"/>.</remarks>
        public const string DiskUsage = "DiskUsage";
    }
}
