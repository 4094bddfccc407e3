/*
 * Loads the master key once when the server service starts and wraps it in a symmetric encryption
 * object that all encrypt and decrypt calls then share. StartService must run before any Encrypt
 * or Decrypt call, because until then SymmetricEncryption is null.
 */
using System;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Crypto;
using VideoOS.Common.Integration;
using VideoOS.Utilities.Database.KeyManagement;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Encrypts the secrets the management server stores with the system's master key, read from the database as the
    /// server service (059) reads it (its KeyManager), so both read each other's values: strings as Base64 text.
    /// </summary>
    internal sealed class EncryptionService : IEncryptionService, IGeminiServerService
    {
        public ISymmetricEncryption SymmetricEncryption { get; private set; }

        public void StartService(IGeminiRequestContext systemRequestContext)
        {
            // The key is read through the system request context's database connection manager.
            byte[] key = KeyManagerFactory.GetEncryptionKeyReader(OemResources.Instance.App.CompanyName, systemRequestContext.GetDatabaseSettings().GetSqlConnectionManager(),
                DebugLogging.LoggerFactory.CreateLogger("EncryptionService")).GetUnencryptedKey();
            // The key bytes are handed over as Base64 text.
            SymmetricEncryption = new CorporateEncryptionSymmetric(Convert.ToBase64String(key));
        }

        /// <summary>
        /// Nothing is released on stop; SymmetricEncryption keeps its value.
        /// </summary>
        public void StopService(IGeminiRequestContext systemRequestContext)
        {
        }

        public string Encrypt(string value)
        {
            return SymmetricEncryption.EncryptToBase64String(value);
        }

        public byte[] Encrypt(byte[] value)
        {
            return SymmetricEncryption.EncryptSequence(value);
        }

        public string Decrypt(string encryptedValue)
        {
            return SymmetricEncryption.DecryptFromBase64String(encryptedValue);
        }

        public byte[] Decrypt(byte[] encryptedValue)
        {
            return SymmetricEncryption.DecryptSequence(encryptedValue);
        }

        /// <summary>
        /// Only format, cryptographic and argument exceptions turn into false with a null out
        /// value; any other exception propagates. On success, encryptedValue holds Decrypt's
        /// result.
        /// </summary>
        public bool TryDecrypt(string value, out string encryptedValue)
        {
            try
            {
                encryptedValue = Decrypt(value);
                return true;
            }
            catch (Exception e) when (e is FormatException || e is System.Security.Cryptography.CryptographicException || e is ArgumentException)
            {
                encryptedValue = null;
                return false;
            }
        }

        /// <summary>
        /// Tells whether the value decrypts and discards the result.
        /// </summary>
        public bool TryDecrypt(string value)
        {
            return TryDecrypt(value, out _);
        }
    }
}
