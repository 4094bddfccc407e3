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
                        // Reads repeat until the stream reports no more bytes, because one Read
                        // may return fewer bytes than are available. The result is trimmed to the
                        // total count. Wrong padding or a wrong key makes this throw a
                        // CryptographicException.
                        int TempLength = 0;
                        int ReadCount;
                        while ((ReadCount = bstream.Read(TempData, TempLength, data.Length - TempLength)) > 0)
                        {
                            TempLength += ReadCount;
                        }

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
                        // Same read-until-end-and-trim approach as the TripleDES decrypt above.
                        int TempLength = 0;
                        int ReadCount;
                        while ((ReadCount = bstream.Read(TempData, TempLength, data.Length - TempLength)) > 0)
                        {
                            TempLength += ReadCount;
                        }

                        byte[] ReturnData = new byte[TempLength];

                        Array.Copy(TempData, ReturnData, TempLength);

                        return ReturnData;
                    }
                }
            }
        }
    }
    // RegistryTools (the install registry values) is 169's VideoOS.EventServer.Utils.RegistryTools,
    // the IRegistryTools that the callers create.
}
