/*
 * Encrypts and decrypts license activation credentials as base64 strings, using a helper built
 * afresh on each call from the embedded configuration, which names Rijndael with Deflate
 * compression. The two methods share nothing but that configuration string, so decryption reverses
 * encryption only while both read the same configuration.
 */
using System;
using VideoOS.Utilities.Cryptography;
using VideoOS.Common.Utilities.Cryptography;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Static class for encrypting/decrypting license activation credentials (ie. username and password)
    /// </summary>
    public static class LicenseActivationCredentialsEncryptionHelper
    {
        private static string EncryptionConfiguration =
                    @"<?xml version=""1.0"" encoding=""utf-16""?>
						<SymmetricAlgorithmConfiguration>
						<Algorithm>Rijndael</Algorithm>
						<Key>KEY_PLACEHOLDER</Key>
						<IV>IV_PLACEHOLDER</IV>
						<Compression>Deflate</Compression>
					</SymmetricAlgorithmConfiguration>";

        /// <summary>
        /// This method is used by the Management Client
        /// The behaviour is as follows:
        /// Clearstring            -->        Encrypted          
        /// "Pa$$w0rd"               base64 cipher text
        /// string.empty             string.empty
        /// null                     null
        /// </summary>
        /// <param name="inputData"></param>
        /// <returns></returns>
        public static string EncryptStringDataToBase64String(string inputData)
        {
            EncryptionHelper helper = CreateEncryptionHelper();
            byte[] encryptedData = helper.EncryptStringData(inputData);
            // The cipher bytes are returned as standard base64, which is the form
            // DecryptStringDataFromBase64String decodes.
            return Convert.ToBase64String(encryptedData);
        }

        /// <summary>
        /// This method is used by both the Management Client and also the Recording Server
        /// The behaviour is as follows:
        /// Encrypted                      -->      Clear string            
        /// base64 cipher text                        "Pa$$w0rd"                
        /// string.empty                              string.empty
        /// null                                      null
        /// </summary>
        /// <param name="encryptedAsBase64"></param>
        /// <returns></returns>
        public static string DecryptStringDataFromBase64String(string encryptedAsBase64)
        {
            // Null and empty are passed through before any decoding, so they never reach
            // Convert.FromBase64String, which would throw on a null argument.
            if (string.IsNullOrEmpty(encryptedAsBase64))
            {
                //null and string.empty are returned as is
                return encryptedAsBase64;
            }

            EncryptionHelper helper = CreateEncryptionHelper();
            // Malformed base64 makes this throw FormatException, which is not caught here and
            // reaches the caller.
            byte[] encryptedData = Convert.FromBase64String(encryptedAsBase64);

            return helper.DecryptStringData(encryptedData);
        }

        private static EncryptionHelper CreateEncryptionHelper()
        {
            return new EncryptionHelper(EncryptionConfiguration);
        }
    }
}
