namespace VideoOS.Management.Common
{
    /// <summary>
    /// Contains constants for the Property Name values for <see cref="RecordingStorageConfiguration"/>.
    /// </summary>
    public static class RecordingStoragePropertyName
    {
        /// <summary>
        /// The "Path" property.
        /// </summary>
        /// <remarks>A <see cref="System.String"/>.</remarks>
        public const string Path = "Path";
        
        /// <summary>
        /// The "IsDefault" property.
        /// </summary>
        /// <remarks>A <see cref="System.Nullable<System.Boolean>"/>.</remarks>
        public const string IsDefault = "IsDefault";
        
        /// <summary>
        /// The "RetainMinutes" property.
        /// </summary>
        /// <remarks>A <see cref="System.Int32"/>.</remarks>
        public const string RetainMinutes = "RetainMinutes";
        
        /// <summary>
        /// The "MaxSize" property.
        /// </summary>
        /// <remarks>A <see cref="System.Int32"/>.</remarks>
        public const string MaxSize = "MaxSize";
        
        /// <summary>
        /// The "SpaceUsed" property.
        /// </summary>
        /// <remarks>A <see cref="System.Single"/>.</remarks>
        public const string SpaceUsed = "SpaceUsed";
        
        /// <summary>
        /// The "SpaceAvailable" property.
        /// </summary>
        /// <remarks>A <see cref="System.Int32"/>.</remarks>
        public const string SpaceAvailable = "SpaceAvailable";
        
        /// <summary>
        /// The "Signing" property.
        /// </summary>
        /// <remarks>A <see cref="System.Boolean"/>.</remarks>
        public const string Signing = "Signing";
        
        /// <summary>
        /// The "EncryptionMethod" property.
        /// </summary>
        /// <remarks>A <see cref="VideoOS.Management.Common.AuxConnection.Authentication.AESMethod"/>.</remarks>
        public const string EncryptionMethod = "EncryptionMethod";
        
        /// <summary>
        /// The "RecordingServerId" property.
        /// </summary>
        /// <remarks>A <see cref="System.Guid"/>.</remarks>
        public const string RecordingServerId = "RecordingServerId";
    }
}
