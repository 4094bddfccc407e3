/*
 * Encrypts and decrypts license XML with a symmetric algorithm built from
 * Keys.SymmetricAlgorithmConfigurationXml, and supplies the object ids for the two license items.
 * LicenseManager picks this handler when the server version check fails.
 */
using System;
using System.Security.Cryptography;
using System.Runtime.Remoting.Metadata.W3cXsd2001;
using VideoOS.Platform.License;
using VideoOS.Platform.Util.Cryptography;

namespace VideoOS.Platform.License
{
    internal class NonFipsLicenseCompatibilityHandler : ILicenseCompatibilityHandler
    {
        public Guid RegistrationsObjectId { get; } = new Guid("E125597A-ECAF-40A1-99E6-24BB9D45A09E");
        public Guid LicensesObjectId { get; } = new Guid("E145597A-ECAF-40A1-99E6-14BB9D45A09E");

        public string Encrypt(string value)
        {
            try
            {
                var symmetricCrypto = new CryptoHelper(Keys.SymmetricAlgorithmConfigurationXml);
                var enc = symmetricCrypto.EncryptStringData(value);
                // Ciphertext travels as Base64; Decrypt expects exactly what this method returns.
                return Convert.ToBase64String(enc);
            }
            catch (Exception ex) when (ex is InvalidOperationException || ex is CryptographicException)
            {
                throw new DRARIVELException("Failed to encrypt data.", ex.InnerException);
            }
        }

        public string Decrypt(string cipherText)
        {
            try
            {
                var encryptedOder = Convert.FromBase64String(cipherText);
                var symmetricCrypto = new CryptoHelper(Keys.SymmetricAlgorithmConfigurationXml);
                return symmetricCrypto.DecryptStringData(encryptedOder);
            }
            catch (Exception ex) when (ex is InvalidOperationException || ex is CryptographicException)
            {
                throw new DRARIVELException("Failed to decrypt data.", ex.InnerException);
            }
        }
    }
}
