namespace VideoOS.Management.Common
{
    /// <summary>
    /// Contains constants for the Property Name values for <see cref="StreamConfiguration"/>.
    /// </summary>
    public static class StreamPropertyName
    {
        /// <summary>
        /// The "StreamReferenceId" property.
        /// </summary>
        /// <remarks>A <see cref="System.String"/>.</remarks>
        public const string StreamReferenceId = "StreamReferenceId";
        
        /// <summary>
        /// The "LiveMode" property.
        /// </summary>
        /// <remarks>A <see cref="VideoOS.Management.Common.StreamUsegePolicy"/>.</remarks>
        public const string LiveMode = "LiveMode";
        
        /// <summary>
        /// The "LiveDefault" property.
        /// </summary>
        /// <remarks>A <see cref="System.Boolean"/>.</remarks>
        public const string LiveDefault = "LiveDefault";
        
        /// <summary>
        /// The "Record" property.
        /// </summary>
        /// <remarks>A <see cref="System.Boolean"/>.</remarks>
        public const string Record = "Record";
    }
}
