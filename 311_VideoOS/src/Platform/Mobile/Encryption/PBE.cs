/*
 * Splits a key block of at least 128 bytes into a 16-byte IV and a 32-byte AES key. It uses them
 * to turn strings into Base64 ciphertext and back, encoding text as UTF-8. Only the first 48 bytes
 * of the block are ever read.
 */
using System;
using System.Text;

namespace VideoOS.Platform.Mobile.Encryption
{
    public class PbeCryptographicException : Exception
    {
        public PbeCryptographicException(string message)
            : base(message)
        {
        }
    }

    public class PBE
    {
        private static readonly int KEY_SIZE = 32;
        private static readonly int IV_SIZE = 16;

        public static readonly int KEYBYTES_SIZE = 128;

        private readonly AesCrypter _implementer;
        private byte[] IV = new byte[IV_SIZE];
        private byte[] Key = new byte[KEY_SIZE];

        public PBE(byte[] keyBytes)
        {
            // Shorter blocks are refused with PbeCryptographicException, even though only 48 bytes
            // are copied.
            if (keyBytes.Length < KEYBYTES_SIZE)
            {
                throw new PbeCryptographicException("Invalid keyBytes size!");
            }

            // Bytes 0–15 become the IV and bytes 16–47 become the key.
            Array.Copy(keyBytes, 0, IV, 0, IV_SIZE);
            Array.Copy(keyBytes, IV_SIZE, Key, 0, KEY_SIZE);

            _implementer = new AesCrypter(Key, IV);
        }

        public String GetEncryptedValue(string inputValue)
        {
            byte[] input = new UTF8Encoding().GetBytes(inputValue);
            byte[] encBytesOut = _implementer.Encrypt(input);
            return Convert.ToBase64String(encBytesOut);
        }

        public String GetDecryptedValue(string inputValue)
        {
            // Input that is not valid Base64 throws FormatException before any decryption happens.
            byte[] encryptedBytes = Convert.FromBase64String(inputValue);
            byte[] clearTextBytes = _implementer.Decrypt(encryptedBytes);
            return new UTF8Encoding().GetString(clearTextBytes, 0, clearTextBytes.Length);
        }
    }
}
