namespace VideoOS.Management.Common
{
    /// <summary>
    /// Contains constants for the Property Name values for <see cref="TaskSetEncryptionPasswordConfiguration"/>.
    /// </summary>
    public static class TaskSetEncryptionPasswordPropertyName
    {
        /// <summary>
        /// Both old and new passwords are passed, plus a separate encryption password parameter.
        /// </summary>
        public const string Target = "target";
        public const string StorageId = "idStorage";
        public const string StorageName = "storageName";
        public const string EncryptionPassword = "encryptionPassword";
        public const string NewPassword = "newPassword";
        public const string OldPassword = "oldPassword";
    }
}
