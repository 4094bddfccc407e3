using System.Security.Cryptography;
using VideoOS.Central.Util.Properties.Annotations;

namespace VideoOS.Event.Server.Security
{
    /// <summary>
    /// Provides encryption and decryption services.
    /// </summary>
    internal interface IEncryptionService
    {
        /// <summary>
        /// Encrypts a string.
        /// </summary>
        /// <param name="unencryptedValue">The value to encrypt.</param>
        /// <returns>The Base64-encoded blob of encrypted bytes.</returns>
        [NotNull] string Encrypt([NotNull] string unencryptedValue);

        /// <summary>
        /// Decrypts a Base64-encoded encrypted string into a plaintext messages.
        /// </summary>
        /// <param name="encryptedValue">The Base64-encoded blob of encrypted bytes.</param>
        /// <returns>The decrypted message.</returns>
        [NotNull] string Decrypt([NotNull] string encryptedValue);
    }
}
