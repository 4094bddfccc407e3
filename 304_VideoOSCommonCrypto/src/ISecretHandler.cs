using System;
using System.CodeDom;
using System.Security.Cryptography;
using System.Security.Principal;

namespace VideoOS.Common.Crypto
{
    /// <summary>
    /// Class to handle secret handling as securely as possible
    /// </summary>
    [CLSCompliant(true)]
    public interface ISecretHandler
    {
        /// <summary>
        /// Reads the existing secret (if it hasn't been read yet, it will automatically be)
        /// </summary>
        char[] ReadSecret();

        /// <summary>
        /// Makes sure that the existing secret, if available, is re-encrypted to be read only be the same user on the local machine
        /// </summary>
        void EnsureUserEncryptedSecret();

        /// <summary>
        /// Writes a secret, securely encrypted, to disk
        /// </summary>
        /// <param name="secret">The secret to write encrypted to disk</param>
        void WriteSecret(byte[] secret);

        /// <summary>
        /// Determines whether a secret exists or not
        /// </summary>
        /// <returns>True if a secret exists, otherwise false</returns>
        bool SecretExists();
    }
}
