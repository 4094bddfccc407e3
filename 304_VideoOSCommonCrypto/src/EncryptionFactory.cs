using System;
using System.Security.Cryptography;
using VideoOS.Common.Crypto.Internal;

namespace VideoOS.Common.Crypto
{
    /// <summary>
    /// Creates the symmetric (AES) and asymmetric (RSA) encryptions that the products use.
    /// </summary>
    public static class EncryptionFactory
    {
        private const int PasswordKeySizeInBytes = 32;
        private const int PasswordIterations = 10000;

        /// <summary>
        /// The encryption for files that carry no key of their own (initial licence files). Its
        /// key is not part of this build, so this always throws.
        /// </summary>
        /// <exception cref="NotSupportedException">Always.</exception>
        public static ISymmetricEncryption CreateSymmetric()
        {
            throw new NotSupportedException("The built-in licence file key is not available in this build.");
        }

        /// <summary>
        /// AES with the given key, as Base64 text.
        /// </summary>
        /// <exception cref="FormatException">The key is not Base64.</exception>
        /// <exception cref="ArgumentException">The key is not 16, 24 or 32 bytes long.</exception>
        public static ISymmetricEncryption CreateSymmetric(string base64Key)
        {
            if (base64Key == null) { throw new ArgumentNullException(nameof(base64Key)); }
            return new AesSymmetricEncryption(Convert.FromBase64String(base64Key));
        }

        /// <summary>
        /// AES with the given key.
        /// </summary>
        /// <exception cref="ArgumentException">The key is not 16, 24 or 32 bytes long.</exception>
        public static ISymmetricEncryption CreateSymmetric(byte[] key)
        {
            if (key == null) { throw new ArgumentNullException(nameof(key)); }
            return new AesSymmetricEncryption(key);
        }

        /// <summary>
        /// AES with a 256-bit key derived from <paramref name="password"/> and
        /// <paramref name="salt"/> (PBKDF2), so the same password and salt give the same key.
        /// </summary>
        /// <exception cref="ArgumentException">The salt is shorter than 8 bytes.</exception>
        public static ISymmetricEncryption CreateSymmetricFromPassword(string password, byte[] salt)
        {
            if (password == null) { throw new ArgumentNullException(nameof(password)); }
            if (salt == null) { throw new ArgumentNullException(nameof(salt)); }
            using (var derive = new Rfc2898DeriveBytes(password, salt, PasswordIterations, HashAlgorithmName.SHA256))
            {
                return new AesSymmetricEncryption(derive.GetBytes(PasswordKeySizeInBytes));
            }
        }

        /// <summary>
        /// AES with a new random 256-bit key.
        /// </summary>
        public static ISymmetricEncryption GenerateSymmetric()
        {
            using (var aes = Aes.Create())
            {
                aes.KeySize = 256;
                aes.GenerateKey();
                return new AesSymmetricEncryption(aes.Key);
            }
        }

        /// <summary>
        /// The licence encryption over a new RSA key that may be exported (a site's licence key).
        /// </summary>
        public static IAsymmetricEncryption CreateAsymmetricForLicense()
        {
            return CreateAsymmetricForLicense(CngKey.Create(CngAlgorithm.Rsa, null, new CngKeyCreationParameters { ExportPolicy = CngExportPolicies.AllowPlaintextExport }));
        }

        /// <summary>
        /// RSA (OAEP padding) over the given key, for licence request and activation files.
        /// </summary>
        public static IAsymmetricEncryption CreateAsymmetricForLicense(CngKey key)
        {
            return new RsaCngAsymmetricEncryption(key, RSAEncryptionPadding.OaepSHA1);
        }

        /// <summary>
        /// The licence encryption over a key given as a base64 blob of the given format (the site's
        /// licence key as the system setting holds it).
        /// </summary>
        public static IAsymmetricEncryption CreateAsymmetricForLicense(string keyBase64, CngKeyBlobFormat format)
        {
            return CreateAsymmetricForLicense(CngKey.Import(Convert.FromBase64String(keyBase64), format));
        }
    }
}
