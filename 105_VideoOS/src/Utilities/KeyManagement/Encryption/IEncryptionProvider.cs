using System.Security;
using VideoOS.Utilities.KeyManagement;

namespace VideoOS.Utilities.KeyManagement.Encryption
{
    /// <summary>
    /// Defines the contract for key encryption/decryption operation providers.
    /// </summary>
    internal interface IEncryptionProvider
    {
        /// <summary>
        /// Generates a new random key.
        /// </summary>
        /// <returns>The generated key</returns>
        byte[] GenerateKey();

        /// <summary>
        /// Encrypts the specified key.
        /// </summary>
        /// <param name="password">The password</param>
        /// <param name="key">The key</param>
        /// <returns>The encrypted key</returns>
        byte[] EncryptKey(string password, byte[] key);

        /// <summary>
        /// Decrypts the specified encrypted key.
        /// </summary>
        /// <param name="password">The password</param>
        /// <param name="encryptedKey">The encrypted key</param>
        /// <returns>The decrypted key</returns>
        byte[] DecryptKey(string password, byte[] encryptedKey);
    }
}
