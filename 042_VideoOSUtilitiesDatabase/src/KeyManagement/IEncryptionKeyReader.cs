/*
 * Read side of key management: verifies a password or saves it for an account, returns the key
 * bytes, and reports the key's KeyManagementState.
 */
using VideoOS.Utilities.Database.KeyManagement.KeyProvider;

namespace VideoOS.Utilities.Database.KeyManagement
{
    public interface IEncryptionKeyReader
    {
        void VerifyAndSavePassword(string password, string accountName);
        bool VerifyPassword(string password);
        byte[] GetUnencryptedKey(string password);
        byte[] GetUnencryptedKey();
        byte[] GetKey();
        KeyManagementState GetKeyManagementState();
    }
}
