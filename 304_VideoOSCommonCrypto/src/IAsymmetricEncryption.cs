using System;

namespace VideoOS.Common.Crypto
{
    /// <summary>
    /// Interface for asymmetric encryptors
    /// </summary>
    public interface IAsymmetricEncryption : IDisposable
    {
        /// <summary>
        /// Gets the key information as Base64 string
        /// </summary>
        /// <returns>Key information as a fully qualified public/private key pair</returns>
        string KeyInformationAsBase64 { get; }

        /// <summary>
        /// Gets the public key information as Base64 string
        /// </summary>
        /// <returns>Key information as a fully qualified public key</returns>
        string PublicKeyAsBase64 { get; }

        /// <summary>
        /// See: <see cref="IAsymmetricEncryption.Encrypt"/>
        /// </summary>
        /// <param name="data">Data to be encrypted</param>
        /// <returns>Data that has been encrypted by the specified asymmetric encryption key</returns>
        byte[] Encrypt(byte[] data);

        /// <summary>
        /// See: <see cref="IAsymmetricEncryption.Decrypt"/>
        /// </summary>
        byte[] Decrypt(byte[] data);

    }
}
