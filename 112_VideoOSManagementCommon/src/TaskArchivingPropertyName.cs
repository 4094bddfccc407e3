namespace VideoOS.Management.Common
{
    /// <summary>
    /// Contains constants for the Property Name values for <see cref="TaskArchivingConfiguration"/>.
    /// </summary>
    public static class TaskArchivingPropertyName
    {
        /// <remarks>A <see cref="System.String"/>.</remarks>
        public const string Target = "target";
        
        /// <remarks>A <see cref="System.Guid"/>.</remarks>
        public const string StorageId = "idStorage";
        
        /// <remarks>A <see cref="System.Guid"/>.</remarks>
        public const string SourceStorageId = "idStorageSource";
        
        /// <remarks>A <see cref="System.Guid"/>.</remarks>
        public const string TargetStorageId = "idStorageTarget";
    }
}
