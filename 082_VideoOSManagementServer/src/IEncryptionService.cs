/*
 * Encrypts and decrypts both strings and byte arrays. It offers bool-returning TryDecrypt forms
 * for strings and exposes the underlying symmetric encryption.
 */
using VideoOS.Common.Crypto;

namespace VideoOS.Management.Server
{
    internal interface IEncryptionService
    {
        string Encrypt(string value);
        byte[] Encrypt(byte[] value);

        string Decrypt(string encryptedValue);
        byte[] Decrypt(byte[] encryptedValue);
        bool TryDecrypt(string value, out string encryptedValue);
        bool TryDecrypt(string value);
        ISymmetricEncryption SymmetricEncryption { get; }
    }
}
