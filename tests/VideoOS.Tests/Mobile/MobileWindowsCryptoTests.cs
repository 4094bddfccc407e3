/*
 * Checks that the AES crypter from the portable encryption factory turns a known CBC plaintext
 * block into its expected ciphertext block and decrypts its own output back to that plaintext.
 */
using System;
using System.Linq;
using VideoOS.Mobile.Portable.Encryption;
using Xunit;

namespace VideoOS.Tests.Mobile
{
    public class MobileWindowsCryptoTests
    {
        /// <summary>
        /// xUnit creates a new instance of the class for each test, so the Windows environment is
        /// initialized before every test.
        /// </summary>
        public MobileWindowsCryptoTests()
        {
            VideoOS.Mobile.Windows.Environment.Instance.Initialize();
        }

        private static byte[] Hex(string hex)
        {
            // Reads two hex digits per byte, so "0a0b" gives {10, 11}. The length is halved with
            // integer division, so an odd trailing digit is dropped.
            return Enumerable.Range(0, hex.Length / 2).Select(i => Convert.ToByte(hex.Substring(2 * i, 2), 16)).ToArray();
        }

        [Fact]
        public void Aes_EncryptsTheNistCbcVector_AndDecryptsBack()
        {
            var crypter = PBE.AesCrypterFactory.CreateCrypter(
                Hex("603deb1015ca71be2b73aef0857d77811f352c073b6108d72d9810a30914dff4"),
                Hex("000102030405060708090a0b0c0d0e0f"));
            var plain = Hex("6bc1bee22e409f96e93d7e117393172a");

            var cipher = crypter.Encrypt(plain);

            // Only the first 16-byte block is compared with the expected block, while Decrypt is
            // given the whole output, including anything the crypter appends after that block.
            Assert.Equal(Hex("f58c4c04d6e5f1ba779eabfb5f7bfbd6"), cipher.Take(16));
            Assert.Equal(plain, crypter.Decrypt(cipher));
        }
    }
}
