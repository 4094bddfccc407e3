/*
 * Adds password changing for a named account on top of every IEncryptionKeyReader operation.
 */
namespace VideoOS.Utilities.Database.KeyManagement
{
    public interface IEncryptionKeyUpdater : IEncryptionKeyReader
    {
        void ChangePassword(string newPassword, string accountName);
    }
}
