using Microsoft.Extensions.Logging;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using VideoOS.Central.Util.Properties.Annotations;

namespace VideoOS.EventServer.Common.Domain.Security
{
    /// <summary>
    /// Decrypt expects a Base64 string; both methods are annotated never to take or return null.
    /// </summary>
    public interface IEncryptionService
    {
        /// <summary>
        /// Encrypts a submitted string value.
        /// </summary>
        /// <param name="unencryptedValue">An unencrypted value.</param>
        /// <returns>An encrypted, encoded value.</returns>
        [NotNull]
        string Encrypt([NotNull]string unencryptedValue);

        /// <summary>
        /// Decrypts a submitted string value.
        /// </summary>
        /// <param name="encryptedValue">A Base64 encoded, encrypted value.</param>
        /// <returns>An unencrypted value.</returns>
        [NotNull]
        string Decrypt([NotNull]string encryptedValue);
    }
}
