using System;
using System.IO;
using System.Security.Cryptography;
using Microsoft.Win32;
using VideoOS.EventServer.Shared;

namespace VideoOS.EventServer.Utils
{
    public class Encryption
    {
        /// <summary>
        /// DES Encrypt
        /// </summary>
        /// <param name="data">data to be encrypted</param>
        /// <param name="desKey">encryption key</param>
        /// <param name="desIV">encryption IV</param>
        /// <returns>encryption result</returns>
        public static byte[] DesEncrypt(byte[] data, byte[] desKey, byte[] desIV)
        {
            // The 4096 bytes of extra capacity only reduce reallocation. The stream still grows if
            // the ciphertext is larger.
            MemoryStream ms = new MemoryStream(data.Length + 4096);

            DES desObj = new DESCryptoServiceProvider();

            CryptoStream csEncrypt = new CryptoStream(ms, desObj.CreateEncryptor(desKey, desIV), CryptoStreamMode.Write);

            csEncrypt.Write(data, 0, data.Length);
            // FlushFinalBlock writes the padded last block. Without it the output would be short
            // by up to one block.
            csEncrypt.FlushFinalBlock();

            // ms.Position equals the ciphertext length, because everything was written from offset
            // 0.
            byte[] returnData = new byte[ms.Position];
            ms.Position = 0;
            ms.Read(returnData, 0, returnData.Length);

            // Closing the CryptoStream also closes the MemoryStream, so the bytes must be copied
            // out before this.
            csEncrypt.Close();

            return returnData;
        }
        /// <summary>
        /// TripleDES Encrypt
        /// </summary>
        /// <param name="data">data to be encrypted</param>
        /// <param name="desKey">encryption key</param>
        /// <param name="desIV">encryption IV</param>
        /// <returns>encryption result</returns>
        public static byte[] TripleDesEncrypt(byte[] data, byte[] desKey, byte[] desIV)
        {
            MemoryStream ms = new MemoryStream(data.Length + 4096);

            TripleDES desObj = new TripleDESCryptoServiceProvider();

            CryptoStream csEncrypt = new CryptoStream(ms, desObj.CreateEncryptor(desKey, desIV), CryptoStreamMode.Write);

            csEncrypt.Write(data, 0, data.Length);
            csEncrypt.FlushFinalBlock();

            byte[] returnData = new byte[ms.Position];
            ms.Position = 0;
            // A single Read is enough here, because a MemoryStream returns all the requested bytes
            // that are available.
            ms.Read(returnData, 0, returnData.Length);

            csEncrypt.Close();

            return returnData;
        }

        /// <summary>
        /// TripleDES Decrypt
        /// </summary>
        /// <param name="data">data to be decrypted</param>
        /// <param name="desKey">decryption key</param>
        /// <param name="desIV">decryption IV</param>
        /// <returns>decryption result</returns>
        public static byte[] TripleDesDecrypt(byte[] data, byte[] desKey, byte[] desIV)
        {
            using (MemoryStream mstream = new MemoryStream(data))
            {
                TripleDES desObj = new TripleDESCryptoServiceProvider();

                using (CryptoStream csDecrypt = new CryptoStream(mstream, desObj.CreateDecryptor(desKey, desIV), CryptoStreamMode.Read))
                {
                    using (BufferedStream bstream = new BufferedStream(csDecrypt))
                    {
                        // Plaintext is never longer than the ciphertext, so a buffer of
                        // data.Length always fits the result.
                        byte[] TempData = new byte[data.Length];
                        // A single Read on the BufferedStream may return fewer bytes than are
                        // available. The result is trimmed to the count it reports. Wrong padding
                        // or a wrong key makes this throw a CryptographicException.
                        int TempLength = bstream.Read(TempData, 0, data.Length);

                        byte[] ReturnData = new byte[TempLength];

                        Array.Copy(TempData, ReturnData, TempLength);

                        return ReturnData;
                    }
                }
            }
        }

        /// <summary>
        /// DES Decrypt
        /// </summary>
        /// <param name="data">data to be decrypted</param>
        /// <param name="desKey">decryption key</param>
        /// <param name="desIV">decryption IV</param>
        /// <returns>decryption result</returns>
        public static byte[] DesDecrypt(byte[] data, byte[] desKey, byte[] desIV)
        {
            using (MemoryStream mstream = new MemoryStream(data))
            {
                DES desObj = new DESCryptoServiceProvider();

                using (CryptoStream csDecrypt = new CryptoStream(mstream, desObj.CreateDecryptor(desKey, desIV), CryptoStreamMode.Read))
                {
                    using (BufferedStream bstream = new BufferedStream(csDecrypt))
                    {
                        byte[] TempData = new byte[data.Length];
                        // Same single-read-and-trim approach as the TripleDES decrypt above.
                        int TempLength = bstream.Read(TempData, 0, data.Length);

                        byte[] ReturnData = new byte[TempLength];

                        Array.Copy(TempData, ReturnData, TempLength);

                        return ReturnData;
                    }
                }
            }
        }
    }

    public class RegistryTools
    {
        /// <summary>
        /// Reads a value from the install registry location.
        /// </summary>
        /// <param name="propertyName">name of the registry value</param>
        /// <param name="defaultValue">value returned when the registry value can't be read</param>
        /// <returns>the registry value as string or the default value</returns>
        public static string ReadRegistryValue(string propertyName, string defaultValue)
        {
            try
            {
                // The 32-bit registry view is always used, whatever the bitness of the process.
                RegistryKey baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                RegistryKey installKey = baseKey.OpenSubKey(ProductConstants.InstallRegistryLocation);
                // If the key is missing, installKey is null, the call throws, and the default
                // value is returned.
                object value = installKey.GetValue(propertyName);
                if (value != null)
                {
                    // Non-string values are returned through ToString, so for example a REG_DWORD
                    // of 5 becomes "5".
                    return value.ToString();
                }
            }
            catch (Exception)
            {
            }

            return defaultValue;
        }

        /// <summary>
        /// Reads a value from the install registry location, null when it can't be read.
        /// </summary>
        /// <param name="propertyName">name of the registry value</param>
        /// <returns>the registry value as string or null</returns>
        public static string ReadRegistryValue(string propertyName)
        {
            // Null is returned both when the value is missing and when the key cannot be read.
            return ReadRegistryValue(propertyName, null);
        }

        /// <summary>
        /// Writes a value to the install registry location, creating the key when missing.
        /// </summary>
        /// <param name="propertyName">name of the registry value</param>
        /// <param name="propertyValue">value to write</param>
        /// <returns>true when the value was written</returns>
        public static bool WriteRegistryValue(string propertyName, string propertyValue)
        {
            try
            {
                RegistryKey baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                // The key is opened writable. It is created only if it does not exist.
                RegistryKey installKey = baseKey.OpenSubKey(ProductConstants.InstallRegistryLocation, true);
                if (installKey == null)
                {
                    installKey = baseKey.CreateSubKey(ProductConstants.InstallRegistryLocation);
                }
                installKey.SetValue(propertyName, propertyValue);
                return true;
            }
            catch (Exception)
            {
            }

            // Any failure, such as missing access rights, gives false and is not logged.
            return false;
        }
    }
}
