/*
 * Encrypts and decrypts strings with TripleDES in ECB mode under a fixed 16-byte key, using UTF-8
 * text and Base64 ciphertext. Do and Undo each build a fresh provider through CreateProvider, so
 * no cipher state is shared between calls.
 */
#define CODE_ANALYSIS

using System;
using System.Diagnostics.CodeAnalysis;
using System.Security.Cryptography;
using System.Text;

namespace VideoOS.Transact.Common.Connector.Property
{
    public static class ConnectorPropertyHelper
    {
        /// <summary>
        /// Unlike Undo, there is no explicit null check here, so a null input fails inside the
        /// UTF-8 encoding call.
        /// </summary>
        public static string Do(string input)
        {
            using (TripleDESCryptoServiceProvider des = CreateProvider())
            {
                var transform = des.CreateEncryptor();
                var buffer = Encoding.UTF8.GetBytes(input);

                // PKCS7 padding rounds the ciphertext up to whole 8-byte blocks; a 5-byte input
                // gives 8 bytes, which become 12 Base64 characters.
                return Convert.ToBase64String(transform.TransformFinalBlock(buffer, 0, buffer.Length));
            }
        }

        public static string Undo(string input)
        {
            if (input == null)
                throw new ArgumentNullException("input");

            using (TripleDESCryptoServiceProvider des = CreateProvider())
            {
                var transform = des.CreateDecryptor();
                // Spaces are turned back into '+', so a Base64 string whose '+' characters became
                // spaces still decodes.
                var buffer = Convert.FromBase64String(input.Replace(" ", "+"));

                return Encoding.UTF8.GetString(transform.TransformFinalBlock(buffer, 0, buffer.Length));
            }
        }

        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope",
            Justification = "Callers are responsible for disposing the result of this private helper method")]
        private static TripleDESCryptoServiceProvider CreateProvider()
        {
            // No IV is set, since ECB mode does not use one.
            return new TripleDESCryptoServiceProvider
                {
                    Mode = CipherMode.ECB,
                    Key = Bytes,
                    Padding = PaddingMode.PKCS7
                };
        }

        private static readonly byte[] Bytes =
            {
                0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 0x08,
                0x09, 0x0A, 0x0B, 0x0C, 0x0D, 0x0E, 0x0F, 0x10
            };
    }
}
