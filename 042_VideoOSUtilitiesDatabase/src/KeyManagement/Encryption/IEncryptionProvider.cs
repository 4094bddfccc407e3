/*
 * Generates raw key bytes and converts a key to and from an encrypted form using a password
 * string.
 */
namespace VideoOS.Utilities.Database.KeyManagement.Encryption
{
    internal interface IEncryptionProvider
    {
        byte[] GenerateKey();

        byte[] EncryptKey(string password, byte[] key);

        byte[] DecryptKey(string password, byte[] encryptedKey);
    }
}
