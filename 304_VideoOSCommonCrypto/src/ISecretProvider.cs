using System.Security.AccessControl;
using System.Security.Principal;
using System.Security.Cryptography;
using System;

namespace VideoOS.Common.Crypto
{
    /// <summary>
    /// Interface for secret providers
    /// </summary>
    [CLSCompliant(true)]
    public interface ISecretProvider
    {
        /// <summary>
        /// Reads the secret from disk
        /// </summary>
        /// <exception cref="SecretNotFoundException">This exception happens if the secret is not found</exception>
        /// <returns>The encrypted secret read from disk</returns>
        byte[] ReadSecret();

        /// <summary>
        /// Reads the temporary secret from disk
        /// </summary>
        /// <exception cref="SecretNotFoundException">This exception happens if the secret is not found</exception>
        /// <returns>The encrypted secret read from disk</returns>
        byte[] ReadTempSecret();

        /// <summary>
        /// Writes a secret to disk
        /// </summary>
        /// <param name="secret">An encrypted secret to be written to disk</param>
        /// <see cref="EncryptSecret"/>
        void WriteSecret(byte[] secret);

        /// <summary>
        /// Writes a secret to disk
        /// </summary>
        /// <param name="secret">An encrypted secret to be written to disk</param>
        /// <param name="rule">Access rule for access to secret</param>
        /// <see cref="EncryptSecret"/>
        [CLSCompliant(false)]
        void WriteSecret(byte[] secret, FileSystemAccessRule rule);

        /// <summary>
        /// Deletes the encrypted secret from disk
        /// </summary>
        /// <exception cref="RemoveFileSecretException">This exception happens if it is not possible to remove the file</exception>
        void DeletePermSecret();

        /// <summary>
        /// Writes a temporary secret to disk
        /// </summary>
        /// <param name="secret">An encrypted secret to be written to disk</param>
        /// <see cref="EncryptSecret"/>
        void WriteTempSecret(byte[] secret);

        /// <summary>
        /// Writes a temporary secret to disk
        /// </summary>
        /// <param name="secret">An encrypted secret to be written to disk</param>
        /// <param name="rule">Access rule for access to secret</param>
        /// <see cref="EncryptSecret"/>
        [CLSCompliant(false)]
        void WriteTempSecret(byte[] secret, FileSystemAccessRule rule);

        /// <summary>
        /// Decrypts a secret for better protection
        /// </summary>
        /// <param name="secret">The secret to decrypt</param>
        /// <param name="scope">Specifies the scope of the encryption</param>
        /// <returns>The decrypted secret</returns>
        [CLSCompliant(false)]
        byte[] DecryptSecret(byte[] secret, DataProtectionScope scope);

        /// <summary>
        /// Encrypts a secret for better protection in memory
        /// </summary>
        /// <param name="secret">The secret to encrypt</param>
        /// <param name="scope">Specifies the scope of the encryption</param>
        /// <returns>The encrypted secret</returns>
        [CLSCompliant(false)]
        byte[] EncryptSecret(byte[] secret, DataProtectionScope scope);

        /// <summary>
        /// Delete the temp secret from the disk
        /// </summary>
        /// <exception cref="RemoveFileSecretException">This exception happens if it is not possible to remove the file</exception>
        void DeleteTempSecret();

    }
}
