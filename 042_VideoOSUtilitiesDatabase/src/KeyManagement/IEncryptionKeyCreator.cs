namespace VideoOS.Utilities.Database.KeyManagement
{
    /// <summary>
    /// Key creator interface
    /// </summary>
    public interface IEncryptionKeyCreator: IEncryptionKeyReader
    {
        /// <summary>
        /// Inserts a new personal password and encryption key at a current date (CreatedOn)
        /// </summary>
        /// <param name="newPassword">The password to protect the random key with</param>
        /// <param name="accountName">The windows account name to which to grant readonly access to the personal password</param>
        void InsertPasswordAndKey(string newPassword, string accountName);
    }
}
