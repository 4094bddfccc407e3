namespace VideoOS.Utilities.KeyManagement
{
    /// <summary>
    /// Exposes ways of accessing and updating the encryption key, while ensuring that
    /// the password is consistent with it.
    /// </summary>
    public interface IKeyManager
    {
        /// <summary>
        /// Verify whether the password is valid and if so saves it together
        /// with the corresponding account name.
        /// </summary>
        /// <param name="password"> The password to verify we have access to the key with. </param>
        /// <param name="accountName"> The name of the account that the password protects. </param>
        void VerifyAndSavePassword(string password, string accountName);

        /// <summary>
        /// Verify that the password matches the server's expectation.
        /// </summary>
        /// <param name="password"> The password to check. </param>
        /// <returns> Returns true if the password is correct, false if it is not. </returns>
        bool VerifyPassword(string password);

        /// <summary>
        /// Get the key, if it is retrievable (i.e. if the password file is there and has not been corrupted).
        /// </summary>
        /// <returns> The key in clear text. Please remember the caller is responsible for disposing the return value appropriately. </returns>
        byte[] GetUnencryptedKey();

        /// <summary>
        /// Change the password to the provided password.
        /// </summary>
        /// <param name="newPassword"> The new password to encrypt the key with and save on the system. </param>
        /// <param name="accountName"> The name of the account password protects. </param>
        void ChangePassword(string newPassword, string accountName);

        /// <summary>
        /// Gets the key in its encrypted state if it's available. The key will <b>never</b> be persisted by calls to
        /// this function.
        /// </summary>
        /// <exception cref="System.Collections.Generic.KeyNotFoundException"> If the key could not be read neither from the database nor from 
        /// the password file. </exception>
        /// <returns> The encrypted key. </returns>
        byte[] GetKey();

        /// <summary>
        /// Verify whether the key exists and the passwords match across database and password storage.
        ///     <seealso cref="KeyManagementState"/>
        /// </summary>
        /// <returns>Indicating state of the key and passwords</returns>
        KeyManagementState GetKeyManagementState();

        /// <summary>
        /// Inserts password and key if they don't already exist in their respective storages.
        /// </summary>
        /// <param name="newPassword"> The new password to encrypt the key with and save on the system. </param>
        /// <param name="accountName"> The name of the account that password protects. </param>
        void InsertPasswordAndKey(string newPassword, string accountName);
    }
}
