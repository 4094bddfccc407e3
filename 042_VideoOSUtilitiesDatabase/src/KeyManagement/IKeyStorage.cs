namespace VideoOS.Utilities.Database.KeyManagement
{
    /// <summary>
    /// The system configuration password and the master key that it encrypts: the password in a
    /// file of this machine, the encrypted key in the database.
    /// </summary>
    public interface IKeyStorage
    {
        /// <summary>
        /// The master key, decrypted with the stored password.
        /// </summary>
        byte[] GetUnencryptedKey();

        /// <summary>
        /// Stores the password, readable by the given account.
        /// </summary>
        void SavePassword(string password, string accountName);

        /// <summary>
        /// Whether the database holds an encrypted key.
        /// </summary>
        bool HasKey();

        /// <summary>
        /// The stored password.
        /// </summary>
        string LoadPassword();

        /// <summary>
        /// The encrypted key from the database.
        /// </summary>
        byte[] GetKey();

        /// <summary>
        /// Whether the password decrypts the encrypted key.
        /// </summary>
        bool CanDecrypt(string password, byte[] key);
    }
}
