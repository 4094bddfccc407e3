/*
 * Generates Diffie-Hellman key pairs and shared secrets with System.Numerics.BigInteger.
 * Initialize must run first to set the prime P and base G, either from the built-in modulus with
 * base 2 or from values the caller supplies. GenerateKeyPair draws a random private exponent x and
 * computes G^x mod P. GetSecretKeyBytes raises the partner's public value to the private exponent
 * and repeats the resulting bytes until they fill the requested length.
 */
using System.Numerics;
using System.Security.Cryptography;

namespace VideoOS.Platform.Mobile.Encryption
{
    internal class DHKeyGenerator
    {
        // Modulus p (prime)
        private static readonly byte[] Skip1024ModulusBytes =
            new byte[]
                {
                    0xc7, 0x78, 0x2f, 0xe9, 0x55, 0xc3, 0x5e, 0xa2, 0xab, 0xba, 0x26, 0x19, 0x22, 0x4b, 0x89, 0xbd,
                    0x7c, 0x9c, 0x9f, 0x41, 0x5d, 0xa4, 0x66, 0x3d, 0x08, 0xd3, 0x46, 0x02, 0x9b, 0x50, 0x0a, 0xd0,
                    0xab, 0x9f, 0x96, 0xd9, 0x0c, 0x95, 0xca, 0x7a, 0x29, 0x07, 0xc8, 0x19, 0x03, 0xc4, 0x86, 0xd6,
                    0x72, 0x0a, 0xa7, 0x84, 0x7c, 0x8d, 0x11, 0x18, 0x40, 0x29, 0xb1, 0xe1, 0x3c, 0xff, 0x2a, 0xb5,
                    0x2c, 0x21, 0x33, 0xde, 0x6c, 0x18, 0x1d, 0xa3, 0x43, 0x57, 0x17, 0x7c, 0xfd, 0x34, 0xd3, 0x38,
                    0x5d, 0xb8, 0x8c, 0x55, 0xbb, 0x8e, 0x8d, 0x18, 0x5b, 0xa5, 0xf0, 0x43, 0xc0, 0x23, 0xc9, 0xf3,
                    0xf6, 0x8e, 0x2d, 0x5b, 0x7c, 0x1c, 0xb3, 0x88, 0x7c, 0x0f, 0x1d, 0x45, 0x0d, 0x38, 0x6c, 0x33,
                    0x6b, 0x36, 0x07, 0x91, 0xe4, 0x9d, 0xb4, 0x20, 0xcd, 0xdb, 0x49, 0x4e, 0x58, 0xfd, 0x88, 0xf4,
                    0x00
                };

        /// <summary>
        /// BigInteger reads the array little-endian in two's complement, so the trailing zero byte
        /// keeps the sign bit clear and the value positive.
        /// </summary>
        private static readonly BigInteger Skip1024Modulus = new BigInteger(Skip1024ModulusBytes);
        private static readonly BigInteger Skip1024Base = new BigInteger(2);

        /// <summary>
        /// Private exponents come from this many random bytes, 20; with the top bit cleared, that
        /// leaves at most 159 bits.
        /// </summary>
        private const int KeyLenExponent = 20;

        private BigInteger P; // DH prime
        private BigInteger G; // DH base

        public void Initialize()
        {
            P = Skip1024Modulus;
            G = Skip1024Base;
        }

        public void Initialize(byte[] p, int g)
        {
            // The array follows the same little-endian two's-complement layout, so a last byte
            // with its high bit set yields a negative P.
            P = new BigInteger(p);
            G = new BigInteger(g);
        }

        public DHKeyPair GenerateKeyPair()
        {
            var random = new RNGCryptoServiceProvider();
            var prkBytes = new byte[KeyLenExponent];
            random.GetBytes(prkBytes);

            prkBytes[KeyLenExponent - 1] &= 0x7F;  // clears MSB, so the number is positive

            var prk = new BigInteger(prkBytes);
            if (prk.Sign == -1) prk = BigInteger.Negate(prk);

            // Public value G^x mod P; for example, G=2, x=5, P=23 gives 32 mod 23 = 9.
            BigInteger puk = BigInteger.ModPow(G, prk, P);
            return new DHKeyPair(prk, puk);
        }

        /// <summary>
        /// Diffie-Hellmann Key Agreement Protocol: each party combines his private key
        /// with partner's public key, producing shared secret.
        /// </summary>
        /// <param name="publicKey">partner's public key</param>
        /// <param name="privateKey">party's private key</param>
        /// <returns></returns>
        protected BigInteger GenerateSecretKey(BigInteger publicKey, BigInteger privateKey)
        {
            BigInteger k = BigInteger.ModPow(publicKey, privateKey, P);
            return k;
        }

        public byte[] GetSecretKeyBytes(int keysize, BigInteger publicKey, BigInteger privateKey)
        {
            // The secret is taken in BigInteger's little-endian byte form, which may carry an
            // extra zero byte for the sign.
            byte[] keyBytes = GenerateSecretKey(publicKey, privateKey).ToByteArray();

            int keyLen = keyBytes.Length;
            var key = new byte[keysize];
            int k = 0;
            // Bytes repeat cyclically: a 3-byte secret {a,b,c} filling 5 gives a,b,c,a,b, while a
            // secret longer than keysize is simply truncated.
            for (int i = 0; i < keysize; i++)
            {
                key[i] = keyBytes[k];
                k++;
                if (k >= keyLen)
                    k = 0;
            }
            return key;
        }
    }
}
