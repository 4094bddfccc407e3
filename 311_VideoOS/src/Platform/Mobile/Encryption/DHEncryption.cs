/*
 * Runs the client side of a Diffie-Hellman exchange and then encrypts strings with keys derived
 * from the shared secret. The constructor creates a key pair over the built-in group, and
 * GetPublicKey exports it as Base64 for the server. GenerateSecretKey must be called with the
 * server's reply before Encrypt, because until then no PBE exists.
 */
using System;
using System.Numerics;

namespace VideoOS.Platform.Mobile.Encryption
{
    public class DHEncryption
    {
        private readonly DHKeyPair _keypair;
        private readonly DHKeyGenerator _keygen = new DHKeyGenerator();
        private PBE _pbe;

        public DHEncryption()
        {
            _keygen.Initialize();
            _keypair = _keygen.GenerateKeyPair();
        }

        public string GetPublicKey()
        {
            return Convert.ToBase64String(_keypair.GetPublicKey().ToByteArray());
        }

        public void GenerateSecretKey(string serverPublicKey)
        {
            var key = new BigInteger(Convert.FromBase64String(serverPublicKey));
            // The shared secret is stretched to PBE.KEYBYTES_SIZE (128) bytes, and PBE then takes
            // its IV and AES key from that block.
            _pbe = new PBE(_keygen.GetSecretKeyBytes(PBE.KEYBYTES_SIZE, key, _keypair.GetPrivateKey()));
        }
        public string GetSecretKey(string serverPublicKey)
        {
            var key = new BigInteger(Convert.FromBase64String(serverPublicKey));
            byte[] secretKey = _keygen.GetSecretKeyBytes(PBE.KEYBYTES_SIZE, key, _keypair.GetPrivateKey());
            string serverSecretKey = "";
            for (var i = 0; i < secretKey.Length; i++)
            {
                // Each byte becomes two uppercase hex digits, so 0x0A gives "0A" and 128 bytes
                // give a 256-character string.
                serverSecretKey += string.Format("{0:X2}", secretKey[i]);
            }
            return serverSecretKey;
        }

        public string Encrypt(string text)
        {
            return _pbe.GetEncryptedValue(text);
        }
    }
}
