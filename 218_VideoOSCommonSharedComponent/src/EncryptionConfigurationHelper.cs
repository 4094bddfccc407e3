/*
 * Supplies one fixed symmetric-encryption configuration as an XML string that names the algorithm,
 * key, IV and compression, and callers parse it themselves. The property is static, so every
 * caller gets the same settings.
 */
namespace VideoOS.Common.SharedComponent
{
    /// <summary>
    /// Use this class to fetch encrypt and decrypt keys that has symmetric encryption key values
    /// </summary>
    /// <remarks>
    /// https://learn.microsoft.com/en-us/dotnet/standard/security/encrypting-data
    /// </remarks>
    public class EncryptionConfigurationHelper
    {
        /// <summary>
        /// A set key and IV value for encrypting and decrypting passwords only
        /// </summary>
        /// <remarks>
        /// This should not be used to encrypt other password or sensitive data
        /// </remarks>
        public static string PasswordEncryptionConfiguration
        {
            get
            {
                // The same literal comes back on every get. Its header declares utf-16, and its
                // Algorithm and Compression elements select RC2 and Deflate.
                return
                @"<?xml version=""1.0"" encoding=""utf-16""?>
                        <SymmetricAlgorithmConfiguration>
                            <Algorithm>RC2</Algorithm>
                            <Key>BASE64_KEY_PLACEHOLDER</Key>
                            <IV>BASE64_IV_PLACEHOLDER</IV>
                            <Compression>Deflate</Compression>
                        </SymmetricAlgorithmConfiguration>";
            }
        }
    }
}
