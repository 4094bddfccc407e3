/*
 * Computes SHA-512 digests, always 64 bytes, reusing one SHA512 instance for all calls on the same
 * hasher.
 */
using System.Security.Cryptography;
using VideoOS.Mobile.Portable.Encryption;

namespace VideoOS.Mobile.Windows.Encryption
{
    class Sha512Hasher : ISha512Hasher
    {
        private readonly SHA512 _sha512Encoder = SHA512.Create();

        public byte[] ComputeHash(byte[] buffer)
        {
            return _sha512Encoder.ComputeHash(buffer);
        }
    }
}
