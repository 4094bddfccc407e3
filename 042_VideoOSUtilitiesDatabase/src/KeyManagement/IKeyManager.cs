namespace VideoOS.Utilities.Database.KeyManagement
{
    public interface IKeyManager : IEncryptionKeyCreator
    {
        /// <summary>
        /// Checks whether the key is already saved in the database. If it is, tries to decrypt it using the provided password and saves the password.
        /// </summary>
        /// <param name="password">Password</param>
        void VerifyAndSavePassword(string password, string accountName);
        
        /// <summary>
        /// Tries to decrypt existing key using supplied password.
        /// </summary>
        /// <param name="password">Password to decrypt key with</param>
        bool VerifyPassword(string password);
        
        /// <summary>
        /// Returns the unecrypted key from the database.
        /// </summary>
        byte[] GetUnencryptedKey(string password);
        
        /// <summary>
        /// Assumes key management state is <see cref="KeyManagementState.PasswordConsistent"/>.
        /// Returns the unecrypted key from the database and the password
        /// </summary>
        /// <returns>Unencrypted key</returns>
        byte[] GetUnencryptedKey();
        /// <summary>
        /// Re-encrypts the existing key with the new password and saves both; the currently saved
        /// password must still decrypt the key.
        /// </summary>
        void ChangePassword(string newPassword, string accountName);
        /// <summary>
        /// Returns the key as stored, still encrypted.
        /// </summary>
        byte[] GetKey();
        /// <summary>
        /// Reads the stored key and password, so storage or access errors are thrown rather than
        /// returned as a state.
        /// </summary>
        KeyManagementState GetKeyManagementState();
        /// <summary>
        /// Creates and stores a new key protected by the password; meant for when no key exists
        /// yet.
        /// </summary>
        void InsertPasswordAndKey(string newPassword, string accountName);
    }
}
