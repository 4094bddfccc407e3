/*
 * Wraps one RSA instance that encrypts and decrypts with a padding fixed at construction, and
 * exports its CNG key blobs as Base64. The first constructor generates a fresh key and falls back
 * to the platform RSA where CNG is unavailable. The second constructor wraps an existing CngKey.
 * Both exports are computed on first read and cached, and the cache stays valid because the key
 * object never changes. Dispose clears and releases the key once, and later calls do nothing.
 */
using System;
using System.Security.Cryptography;

namespace VideoOS.Common.Crypto
{
    /// <summary>
    /// Class to handle asymmetric encryption/decryption using CNG
    /// </summary>
    public class RsaCngAsymmetricEncryption : IAsymmetricEncryption
    {
        /// <summary>
        /// Always an RSACng when built from a CngKey; may be a non-CNG RSA after the fallback in
        /// CreateRsa.
        /// </summary>
        private readonly RSA _cryptoServiceProvider;
        private readonly RSAEncryptionPadding _encryptionPadding;
        private string _keyInformation = null;
        private string _publicKey = null;
        private bool _disposed;

        /// <summary>
        /// Gets the public/private key information as Base64
        /// </summary>
        public string KeyInformationAsBase64
        {
            get
            {
                if (_keyInformation == null)
                {
                    // Needs the RSACng instance, so with the fallback instance this cast throws
                    // InvalidCastException. GenericPrivateBlob holds the private key parts as well
                    // as the public ones.
                    _keyInformation = Convert.ToBase64String(((RSACng)_cryptoServiceProvider).Key.Export(CngKeyBlobFormat.GenericPrivateBlob));
                }
                return _keyInformation;
            }
        }

        /// <summary>
        /// Gets the public key information as Base64
        /// </summary>
        public string PublicKeyAsBase64
        {
            get
            {
                if(_publicKey == null)
                {
                    // Has the same cast requirement as the private export; GenericPublicBlob holds
                    // only the public parts.
                    _publicKey = Convert.ToBase64String(((RSACng)_cryptoServiceProvider).Key.Export(CngKeyBlobFormat.GenericPublicBlob));
                }
                return _publicKey;
            }
        }

        /// <summary>
        /// Creates a new instance of the <see cref="RsaCngAsymmetricEncryption" /> class; will autogenerate the key information
        /// </summary>
        public RsaCngAsymmetricEncryption(RSAEncryptionPadding padding)
        {
            // A null padding is rejected before any key is generated.
            _encryptionPadding = padding ?? throw new ArgumentNullException("padding");

            _cryptoServiceProvider = CreateRsa();
        }

        /// <summary>
        /// RSACng where CNG exists; elsewhere (Mono, Linux) the platform's RSA, which has no CNG key to export
        /// </summary>
        private static RSA CreateRsa()
        {
            try
            {
                return new RSACng();
            }
            catch (Exception ex) when (ex is NotImplementedException || ex is PlatformNotSupportedException)
            {
                // Only NotImplementedException and PlatformNotSupportedException lead here; any
                // other construction failure propagates to the caller.
                return RSA.Create();
            }
        }

        /// <summary>
        /// Creates a new instance of the <see cref="RsaCngAsymmetricEncryption" /> class; using the key provided
        /// </summary>
        /// <param name="key">CngKey object that was generated elsewhere</param>
        public RsaCngAsymmetricEncryption(CngKey key, RSAEncryptionPadding padding)
        {
            if (key == null)
            {
                throw new ArgumentNullException("key");
            }

            _encryptionPadding = padding ?? throw new ArgumentNullException("padding");

            // There is no fallback here, because a CngKey can only be wrapped by RSACng.
            _cryptoServiceProvider = new RSACng(key);
        }

        /// <summary>
        /// Encrypts the snippet of text based on the AsymmetricEncryptionKey that was used when instantiating the object
        /// see: http://msdn.microsoft.com/en-us/library/system.security.cryptography.rsacng.encrypt
        /// </summary>
        /// <param name="data">Data to be encrypted</param>
        /// <returns>Data that has been encrypted by the specified asymmetric encryption key</returns>
        public byte[] Encrypt(byte[] data)
        {
            // RSA can only encrypt input shorter than the key size minus the padding overhead, and
            // Decrypt uses the same stored padding.
            return _cryptoServiceProvider.Encrypt(data, _encryptionPadding);
        }

        /// <summary>
        /// Decrypts the snippet of text based on the AsymmetricEncryptionKey that was used when instantiating the object.
        /// see: http://msdn.microsoft.com/en-us/library/system.security.cryptography.rsacng.decrypt
        /// </summary>
        public byte[] Decrypt(byte[] data)
        {
            return _cryptoServiceProvider.Decrypt(data, _encryptionPadding);
        }

        /// <summary>
        /// Clears out the existing cryptography service provider
        /// </summary>
        public void Dispose()
        {
            if (!_disposed)
            {
                // Clear runs before Dispose, and the _disposed flag turns repeated Dispose calls
                // into no-ops.
                _cryptoServiceProvider.Clear();
                _cryptoServiceProvider.Dispose();
                _disposed = true;
            }
        }

    }

}
