namespace VideoOS.Management.Common
{
    /// <summary>
    /// Contains constants for the Property Name values for <see cref="TaskSetEncryptionMethodConfiguration"/>.
    /// </summary>
    public static class TaskSetEncryptionMethodPropertyName
    {
        /// <summary>
        /// Password accompanies the method so encrypted storage can be set up or changed.
        /// </summary>
        public const string Target = "target";
        public const string StorageId = "idStorage";
        public const string StorageName = "storageName";
        public const string EncryptionMethod = "encryptionMethod";
        public const string Password = "password";
    }
}
