/*
 * Keeps one secret in a SecureString and moves it between the temporary and permanent slots of an
 * ISecretProvider. WriteSecret encrypts with machine scope and stores the result only in the
 * temporary slot. EnsureUserEncryptedSecret moves that copy into the permanent slot, re-encrypted
 * for the current user, and then loads it into memory. ReadSecret loads the permanent slot lazily
 * and returns a copy of the characters. SecretExists checks memory before probing the provider,
 * and Dispose releases the SecureString.
 */
using System;
using System.CodeDom;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.AccessControl;
using System.Security.Cryptography;
using System.Text;

namespace VideoOS.Common.Crypto
{
    /// <summary>
    /// Class to handle secret handling as securely as possible
    /// </summary>
    [CLSCompliant(true)]
    public class SecretHandler : ISecretHandlerDisposable
    {
        /// <summary>
        /// Holder of an instance of the ISecretProvider
        /// </summary>
        private readonly ISecretProvider _provider;

        /// <summary>
        /// Indicates whether the instance has been disposed
        /// </summary>
        private bool disposedValue;

        /// <summary>
        /// Instance of a SecureString helping at storing the secret as secure as possible in memory
        /// </summary>
        private SecureString _secret = new SecureString();

        /// <summary>
        /// Initializes a new instance of the SecretHandler class
        /// </summary>
        /// <param name="provider">An instance of an ISecretProvider</param>
        public SecretHandler(ISecretProvider provider)
        {
            if (provider == null)
            {
                throw new ArgumentNullException("provider");
            }

            _provider = provider;
        }
        /// <summary>
        /// Writes a secret, securely encrypted, to disk
        /// </summary>
        /// <param name="secret">The secret to write encrypted to disk</param>
        /// <exception cref="ArgumentNullException">This exception happens if no secret is provided</exception>
        public void WriteSecret(byte[] secret)
        {
            if (secret == null)
            {
                throw new ArgumentNullException("secret");
            }

            // With machine scope, any account on this machine can decrypt the temporary copy until
            // EnsureUserEncryptedSecret converts it.
            byte[] encryptedSecret = _provider.EncryptSecret(secret, DataProtectionScope.LocalMachine);
            // Only the temporary slot is written; the permanent secret and the in-memory copy stay
            // as they were, so ReadSecret can return an older value until
            // EnsureUserEncryptedSecret runs.
            _provider.WriteTempSecret(encryptedSecret);
        }

        /// <summary>
        /// Writes a secret, securely encrypted, to disk
        /// </summary>
        /// <param name="secret">The secret to write encrypted to disk</param>
        /// <param name="rule">Rule describing access to the secret file</param>
        /// <exception cref="ArgumentNullException">This exception happens if no secret is provided</exception>
        [CLSCompliant(false)]
        public void WriteSecret(byte[] secret, FileSystemAccessRule rule)
        {
            if (secret == null)
            {
                throw new ArgumentNullException("secret");
            }

            byte[] encryptedSecret = _provider.EncryptSecret(secret, DataProtectionScope.LocalMachine);
            // Works like the overload above, but forwards the rule to the provider for access to
            // the temporary file.
            _provider.WriteTempSecret(encryptedSecret, rule);
        }

        /// <summary>
        /// Makes sure that the existing secret, if available, is re-encrypted to be read only be the same user on the local machine
        /// </summary>
        public void EnsureUserEncryptedSecret()
        {
            // Conversion must run first so that the read below sees the newly converted permanent
            // secret and not an older one.
            ConvertTempSecretToSecret();
            ReadSecretFromProvider();
        }

        /// <summary>
        /// Reads the existing secret; if this is not read before, the ReadSecretFromProvider is called to read it first.
        /// </summary>
        /// <returns>The secret</returns>
        public char[] ReadSecret()
        {
            // An empty in-memory secret counts as not loaded, so a stored empty secret is read
            // from the provider again on every call.
            if (_secret == null || _secret.Length == 0)
                ReadSecretFromProvider();

            // Returns null when the loaded secret is empty.
            return ReadSecretChars();
        }

        /// <summary>
        /// See: <see cref="ISecretHandler.SecretExists" />
        /// </summary>
        /// <returns>True if a secret exists, otherwise false</returns>
        public bool SecretExists()
        {
            // A secret already loaded answers true without touching the provider.
            if (_secret != null && _secret.Length > 0)
                return true;

            try
            {
                // Try reading a secret, no need to keep it
                _provider.ReadSecret();
                return true;
            }
            catch (SecretNotFoundException)
            {
                // Only SecretNotFoundException means absent; any other exception from the provider
                // propagates to the caller.
                return false;
            }
        }

        /// <summary>
        /// Gets the secret as characters
        /// </summary>
        /// <returns>Characters representing the secret</returns>
        private char[] ReadSecretChars()
        {
            if (_secret == null || _secret.Length == 0)
            {
                return null;
            }

            IntPtr ptrse = IntPtr.Zero;
            try
            {
                // The BSTR is an unmanaged plain-text copy, and the finally block zeroes and frees
                // it even when the copy fails.
                ptrse = System.Runtime.InteropServices.Marshal.SecureStringToBSTR(_secret);
                var chars = new char[_secret.Length];
                // Copies exactly Length UTF-16 chars into a new array, which belongs to the caller
                // and is not cleared by this class.
                System.Runtime.InteropServices.Marshal.Copy(ptrse, chars, 0, _secret.Length);
                return chars;
            }
            finally
            {
                if (ptrse != IntPtr.Zero)
                {
                    System.Runtime.InteropServices.Marshal.ZeroFreeBSTR(ptrse);
                }
            }

        }

        /// <summary>
        /// Read the secret from the provider
        /// </summary>
        private void ReadSecretFromProvider()
        {
            byte[] encryptedSecret = _provider.ReadSecret();
            // The permanent slot is expected to hold a current-user encryption, as
            // ConvertTempSecretToSecret writes it.
            byte[] decryptedSecret = _provider.DecryptSecret(encryptedSecret, DataProtectionScope.CurrentUser);
            // Clearing first makes a re-read replace the content instead of appending to it. For
            // example, decrypted bytes 0x61 0x62 decode as UTF-8 to 'a' and 'b', which leaves
            // Length at 2.
            _secret.Clear();
            Array.ForEach(Encoding.UTF8.GetChars(decryptedSecret), _secret.AppendChar);
        }

        /// <summary>
        /// If a temp secret is available, re-encrypt this to only be readable by the current user and save it as the permanent Secret
        /// Only do this if a temporary secret is available
        /// </summary>
        private void ConvertTempSecretToSecret()
        {
            // A null result skips the conversion, while an exception from the provider propagates
            // out of EnsureUserEncryptedSecret.
            var encryptedSecret = _provider.ReadTempSecret();
            if (encryptedSecret != null)
            {
                byte[] decryptedSecret = _provider.DecryptSecret(encryptedSecret, DataProtectionScope.LocalMachine);
                // The secret is decrypted with machine scope and re-encrypted with user scope, so
                // only the current account on this machine can read the permanent copy.
                byte[] encryptedSecretForUser = _provider.EncryptSecret(decryptedSecret, DataProtectionScope.CurrentUser);
                _provider.WriteSecret(encryptedSecretForUser);
            }
            // The temporary copy is deleted only after the permanent write has returned, so a
            // failed write leaves it in place.
            if (encryptedSecret != null)
                _provider.DeleteTempSecret();
        }

        /// <summary>
        /// Releases the secret held in memory
        /// </summary>
        /// <param name="disposing">True when called from Dispose</param>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                // The SecureString is released only on the disposing path, and _secret stays null
                // afterwards.
                if (disposing && _secret != null)
                {
                    _secret.Dispose();
                    _secret = null;
                }

                // This is set whether or not disposing is true, so a second call does nothing.
                disposedValue = true;
            }
        }

        /// <summary>
        /// Releases the secret held in memory
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
