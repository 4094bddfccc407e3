/*
 * Fills caller-supplied buffers with cryptographically strong random bytes from one
 * RNGCryptoServiceProvider per generator.
 */
using System.Security.Cryptography;
using VideoOS.Mobile.Portable.Encryption;

namespace VideoOS.Mobile.Windows.Encryption
{
    public class RandomGenerator : IRandomGenerator
    {
        private readonly RandomNumberGenerator _generator;

        public RandomGenerator()
        {
            _generator = new RNGCryptoServiceProvider();
        }

        public void GetBytes(byte[] data)
        {
            // Overwrites every byte of data in place.
            _generator.GetBytes(data);
        }
    }
}
