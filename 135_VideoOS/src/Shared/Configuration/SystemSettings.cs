using System;
using System.Data;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Collections;

namespace VideoOS.Shared.Configuration
{
    /// <summary>
    /// Represents the settings in the SystemSettings
    /// </summary>
    public class SystemSettings : DictionaryBase
    {
        private ConfigurationManager _manager;
        private DataSet.ConfigurationDataSet.SystemSettingsDataTable _table;

        /// <summary>
        /// Create a new SystemSettings
        /// </summary>
        /// <param name="manager">the configurationManager</param>
        public SystemSettings(ConfigurationManager manager)
        {
            _manager = manager;
            _table = _manager.Dataset.SystemSettings;
            foreach (DataRow row in _table)
            {
                // Every row is loaded when the object is built; rows added to the table later are
                // not seen unless Add is called.
                Add((DataSet.ConfigurationDataSet.SystemSettingsRow)row);
            }
        }

        /// <summary>
        /// contains all keys
        /// </summary>
        public ICollection Keys
        {
            get { return Dictionary.Keys; }
        }

        /// <summary>
        /// contains all values
        /// </summary>
        public ICollection Values
        {
            get { return Dictionary.Values; }
        }

        /// <summary>
        /// Extracts a single SystemSetting
        /// </summary>
        public SystemSetting this[Enum setting]
        {
            get
            {
                //find the key from the enum-value
                foreach (SystemSetting ss in Values)
                {
                    // Keys are compared by name in SettingList, so an enum value from another type
                    // whose name is not in SettingList gives null and never matches.
                    if (ss.Name == Enum.GetName(typeof(SettingList), setting))
                    {
                        return ss;
                    }
                }
                throw new ArgumentOutOfRangeException(
                    "Setting name",
                    string.Format(System.Globalization.CultureInfo.InvariantCulture, "The setting '{0}' does not exist", Enum.GetName(typeof(SettingList), setting)));
            }
        }

        /// <summary>
        /// Extracts a single SystemSetting
        /// </summary>
        public SystemSetting this[string name]
        {
            get
            {
                foreach (SystemSetting ss in Values)
                {
                    // Case-insensitive, invariant-culture match on the trimmed name; a null name
                    // throws before the search.
                    if (string.Compare(ss.Name, name.Trim(), true, System.Globalization.CultureInfo.InvariantCulture) == 0)
                    {
                        return ss;
                    }
                }
                throw new ArgumentOutOfRangeException(
                    "Setting name",
                    string.Format(System.Globalization.CultureInfo.InvariantCulture, "The setting '{0}' does not exist", name));
            }
        }

        /// <summary>
        /// Adds a new setting to this table
        /// </summary>
        /// <param name="row">The row to add</param>
        /// <returns>The added setting</returns>
        public SystemSetting Add(DataSet.ConfigurationDataSet.SystemSettingsRow row)
        {
            SystemSetting ss = new SystemSetting(_manager, row);
            // Keyed by setting ID, so a second row with the same ID throws from Dictionary.Add.
            this.Dictionary.Add(ss.ID, ss);
            return ss;
        }

        #region Encryption/Decryption
        /// <summary>
        /// Encrypts the data using AES with a random salt
        /// </summary>
        /// <param name="data">The data to be encrypted</param>
        /// <param name="password">Must not be empty</param>
        /// <returns>the base64 string of the salt followed by the encrypted bytes</returns>
        public static string Encrypt(string data, string password)
        {
            if (string.IsNullOrEmpty(data))
            {
                return string.Empty;
            }
            if (string.IsNullOrEmpty(password))
            {
                throw new ArgumentException("No password given");
            }
            // A fresh random 8-byte salt on every call, so the same input gives different output
            // each time.
            Rfc2898DeriveBytes key = new Rfc2898DeriveBytes(password, 8);
            Rijndael alg = Rijndael.Create();

            // IV and key come from one PBKDF2 stream in this order; Decrypt must take them in the
            // same order or it derives different bytes.
            alg.IV = key.GetBytes(alg.BlockSize / 8);
            alg.Key = key.GetBytes(alg.KeySize / 8);

            byte[] dataBytes = System.Text.Encoding.Unicode.GetBytes(data);

            using (MemoryStream msEncrypt = new MemoryStream())
            {
                using (CryptoStream cs = new CryptoStream(msEncrypt, alg.CreateEncryptor(), CryptoStreamMode.Write))
                {
                    // The salt is written to the raw stream before any ciphertext, so the output
                    // is 8 salt bytes then ciphertext, the layout Decrypt expects.
                    msEncrypt.Write(key.Salt, 0, key.Salt.Length);
                    cs.Write(dataBytes, 0, dataBytes.Length);
                    // Closing flushes the final padded block; reading the stream before this would
                    // lose it.
                    cs.Close();
                    byte[] encrypted = msEncrypt.ToArray();
                    return System.Convert.ToBase64String(encrypted);
                }
            }
        }

        /// <summary>
        /// Decrypts the AES encrypted data
        /// </summary>
        /// <param name="data">The data to be Decrypted</param>
        /// <param name="password">Must not be empty</param>
        /// <returns>the decrypted string</returns>
        public static string Decrypt(string data, string password)
        {
            if (string.IsNullOrEmpty(data))
            {
                return string.Empty;
            }
            if (string.IsNullOrEmpty(password))
            {
                throw new ArgumentException("No password given");
            }
            byte[] encryptedData = System.Convert.FromBase64String(data);
            // Shorter input cannot hold the salt. Input of exactly 8 bytes passes here but has no
            // ciphertext for the decryptor.
            if (encryptedData.Length < 8)
            {
                throw new ArgumentException("Invalid input data");
            }

            byte[] salt = new byte[8];
            for (int i = 0; i < salt.Length; i++)
            {
                salt[i] = encryptedData[i];
            }

            // Same derivation as Encrypt with the stored salt, so a wrong password yields wrong
            // key bytes and decryption usually fails on padding.
            Rfc2898DeriveBytes key = new Rfc2898DeriveBytes(password, salt);
            Rijndael alg = Rijndael.Create();

            alg.IV = key.GetBytes(alg.BlockSize / 8);
            alg.Key = key.GetBytes(alg.KeySize / 8);

            using (MemoryStream msDecrypt = new MemoryStream())
            {
                using (CryptoStream cs = new CryptoStream(msDecrypt, alg.CreateDecryptor(), CryptoStreamMode.Write))
                {
                    cs.Write(encryptedData, 
                        8, // skip the salt-part of the data
                        encryptedData.Length - 8); // only the content actually encrytpted with symmetric algo..
                    cs.Close();
                    byte[] decrypted = msDecrypt.ToArray();
                    // Matches the UTF-16 encoding Encrypt uses on the plaintext.
                    return Encoding.Unicode.GetString(decrypted);
                }
            }
        }
        #endregion
    }
}
