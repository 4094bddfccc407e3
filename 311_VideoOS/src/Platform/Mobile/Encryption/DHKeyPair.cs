/*
 * Holds a Diffie-Hellman private exponent and its matching public value, both fixed at
 * construction; note that the constructor takes the private key first.
 */
using System.Numerics;

namespace VideoOS.Platform.Mobile.Encryption
{
    /// <summary>
    /// DH public/private key pair.
    /// </summary>
    internal class DHKeyPair
    {
        private readonly BigInteger _x;
        private readonly BigInteger _y;

        public DHKeyPair(BigInteger privateKey, BigInteger publicKey)
        {
            _x = privateKey;
            _y = publicKey;
        }

        public BigInteger GetPrivateKey()
        {
            return _x;
        }

        public BigInteger GetPublicKey()
        {
            return _y;
        }
    }
}
