/*
 * Encrypts and decrypts hardware passwords in two formats. The unsalted pair builds a helper from
 * the embedded XML configuration and round-trips through base64, passing null and empty strings
 * through untouched. The salted pair reads only the Key text from that configuration, derives IV
 * and key from it and a caller-supplied salt with Rfc2898DeriveBytes, and puts the 8-byte tick
 * count of the encryption time before the cipher text. Its decryption reverses that layout and
 * returns any input that does not fit it unchanged, so values that were never encrypted pass
 * through; both sides must use the same salt.
 */
using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.Xml;
using VideoOS.Utilities.Cryptography;
using VideoOS.Common.Utilities.Cryptography;
using VideoOS.Common.Crypto;
using System.Text.RegularExpressions;


namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Static class for encrypting/decrypting hardware passwords and ensuring that they are 
    /// encrypted consistently throughout Management Client, Failover Cluster Control and Management Server
    /// </summary>
    public static class HardwarePasswordEncryption
    {
        //This is the configuration used by EncryptionHelper.EncryptStringDataToBase64String
        private static string encryptionConfiguration =
            @"<?xml version=""1.0"" encoding=""utf-16""?>
							<SymmetricAlgorithmConfiguration>
							  <Algorithm>RC2</Algorithm>
							  <Key>KEY_PLACEHOLDER</Key>
							  <IV>IV_PLACEHOLDER</IV>
							  <Compression>None</Compression>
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
            // Returning early keeps null and empty distinct after a round trip, matching
            // DecryptStringDataFromBase64String, which passes them through the same way.
            if (string.IsNullOrEmpty(inputData))
            {
                //null and string.empty are returned as is
                return inputData;
            }

            // A new helper is built on every call; no helper state is kept between calls.
            EncryptionHelper helper = CreateEncryptionHelper();
            byte[] encryptedData = helper.EncryptStringData(inputData);            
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
            if (string.IsNullOrEmpty(encryptedAsBase64))
            {
                //null and string.empty are returned as is
                return encryptedAsBase64;
            }

            EncryptionHelper helper = CreateEncryptionHelper();
            byte[] encryptedData = Convert.FromBase64String(encryptedAsBase64);

            return helper.DecryptStringData(encryptedData);
        }

        #region --- Salted Encryption

        /// <summary>
        /// Encrypts the data with a key derived from the given salt and prefixes
        /// the cipher text with the current time, returned as a base64 string.
        /// </summary>
        /// <param name="data"></param>
        /// <param name="salt"></param>
        /// <returns></returns>
        public static string EncryptStringData(string data, byte[] salt)
        {
            // In this format the Key text serves as the password for key derivation rather than as
            // the key itself, and the configured IV is not used at all.
            string secretKey = GetSecretKeyFromXml(encryptionConfiguration);
            EncryptionHelper helper = new EncryptionHelper(EncryptionAlgorithms.RC2) { Compression = CompressionTypes.None };
            using (Rfc2898DeriveBytes rfc = new Rfc2898DeriveBytes(secretKey, salt))
            {
                // IV is drawn before Key from the same derivation stream, so the second GetBytes
                // call continues where the first stopped; DecryptStringData repeats this exact
                // order and byte counts, and changing either side alone gives a different key and
                // IV. BlockSize and MaxSize are in bits, hence the division by 8.
                helper.CryptoServiceProvider.IV = rfc.GetBytes(helper.CryptoServiceProvider.BlockSize / 8);
                helper.CryptoServiceProvider.Key = rfc.GetBytes(helper.CryptoServiceProvider.LegalKeySizes[0].MaxSize / 8);
            }


            // The time is only a prefix: decryption checks that it is a plausible tick count but
            // never compares it with the current time. Because it changes, encrypting the same
            // password twice gives different output.
            var dateToInclude = DateTime.Now;
            var dateAsBytes = BitConverter.GetBytes(dateToInclude.Ticks);

            var encryptedData = helper.EncryptStringData(data);

            // Result layout: bytes 0 to 7 hold the ticks from BitConverter in the machine's byte
            // order, and the cipher text starts at byte 8.
            var dataToEncryptSaltedByTheDate = new byte[dateAsBytes.Length + encryptedData.Length];
            Array.Copy(dateAsBytes, dataToEncryptSaltedByTheDate, dateAsBytes.Length);
            Array.Copy(encryptedData, 0, dataToEncryptSaltedByTheDate, dateAsBytes.Length, encryptedData.Length);

            return Convert.ToBase64String(dataToEncryptSaltedByTheDate);            
        }

        /// <summary>
        /// Decrypts data produced by <see cref="EncryptStringData"/> with the given salt.
        /// Input that is not a candidate for decryption is returned as is;
        /// null and string.empty throw an <see cref="ArgumentNullException"/>.
        /// </summary>
        /// <param name="encryptedData"></param>
        /// <param name="salt"></param>
        /// <returns></returns>
        public static string DecryptStringData(string encryptedData, byte[] salt)
        {
            // Unlike the unsalted method, null and empty are rejected here rather than passed
            // through.
            if (string.IsNullOrEmpty(encryptedData))
            {
                //null or string.empty throws an exception
                //this is a bigger wrap up as we need to check for each of the password
                //protected field throughout each constructor in the as built code to check if the
                //password could potentially be null or empty
                //eg. this.Password = represents.password in user manager password can be null or empty
                throw new ArgumentNullException("encryptedData");
            }

            // Padded base64 always has a length that is a multiple of 4, so, for example, a
            // 6-character plain password is returned without any decoding.
            if (encryptedData.Length % 4 != 0)
            {
                //not a valid base 64 strings
                return encryptedData;
            }
             
            // Only the base64 alphabet followed by up to three '=' passes; anything else is taken
            // to be plain text.
            if (!Regex.IsMatch(encryptedData, @"^[a-zA-Z0-9\+/]*={0,3}$"))
            {
                //it is not a base64 string so we don't have to decrypt it
                return encryptedData;
            }

            
                try
                {
                    var binaryDate = Convert.FromBase64String(encryptedData);
                    // A candidate needs at least the 8-byte time prefix; the plain word "password"
                    // passes both checks above but decodes to only 6 bytes, so it is returned as
                    // is.
                    if (binaryDate.Length < 8)
                    {
                        //not a potential candidate for decryption.
                        return encryptedData;
                    }

                    byte[] dateAsBytes = new byte[8];
                    Array.Copy(binaryDate, dateAsBytes, 8);

                    var timeFromEncryptMsg = BitConverter.ToInt64(dateAsBytes, 0);

                    // The prefix must lie in the valid tick range, from 0 to
                    // DateTime.MaxValue.Ticks, or the DateTime constructor below would throw; a
                    // negative value marks the input as not encrypted.
                    if (DateTime.MinValue.Ticks > timeFromEncryptMsg || timeFromEncryptMsg > DateTime.MaxValue.Ticks)
                    {
                        //not a potential candidate for decryption.
                        return encryptedData;
                    }

                    DateTime date = new DateTime(timeFromEncryptMsg);
                    // The two boundary values are also rejected, since a real DateTime.Now value
                    // lies strictly between them.
                    if (date == DateTime.MinValue || date == DateTime.MaxValue)
                    {
                        //not a potential candidate for decryption.
                        return encryptedData;
                    }

                    var encryptedDataToDecrypt = new byte[binaryDate.Length - 8];
                    Array.Copy(binaryDate, 8, encryptedDataToDecrypt, 0, encryptedDataToDecrypt.Length);

                    string secretKey = GetSecretKeyFromXml(encryptionConfiguration);
                    EncryptionHelper helper = new EncryptionHelper(EncryptionAlgorithms.RC2) { Compression = CompressionTypes.None };

                    // Derivation mirrors EncryptStringData step for step, IV first and then Key,
                    // from the same salt; a different salt yields a different key and IV.
                    using (Rfc2898DeriveBytes rfc = new Rfc2898DeriveBytes(secretKey, salt))
                    {
                        helper.CryptoServiceProvider.IV = rfc.GetBytes(helper.CryptoServiceProvider.BlockSize / 8);
                        helper.CryptoServiceProvider.Key = rfc.GetBytes(helper.CryptoServiceProvider.LegalKeySizes[0].MaxSize / 8);
                    }

                    // A CryptographicException from any step in the try block makes the method
                    // return the original input, so a value that only looks encrypted is treated
                    // as plain text; other exception types are not caught.
                    return helper.DecryptStringData(encryptedDataToDecrypt);
                }
                catch (CryptographicException)
                {
                    //decryption failed, return the input as is
                    return encryptedData;
                }
            
        }
        #endregion

        #region --- Private Methods ---

        private static EncryptionHelper CreateEncryptionHelper()
        {
            return new EncryptionHelper(encryptionConfiguration);
        }

        /// <summary>
        /// Reads the inner text of the Key element under the root SymmetricAlgorithmConfiguration
        /// element and returns an empty string when that element is missing; the XML is parsed anew
        /// on every call.
        /// </summary>
        private static string GetSecretKeyFromXml(string secretKeyXml)
        {
            XmlDocument document = new XmlDocument();
            document.LoadXml(secretKeyXml);
            XmlNode keyNode = document.SelectSingleNode("SymmetricAlgorithmConfiguration/Key");
            if (keyNode == null)
            {
                return string.Empty;
            }
            return keyNode.InnerText;
        }
        #endregion
    }
}
