/*
 * Password storage where reading, presence checks and deletion are direct calls, while writing
 * goes through an IWritingSession started for an account name.
 */
using VideoOS.Utilities.Database.KeyManagement;

namespace VideoOS.Utilities.Database.KeyManagement.PasswordProvider
{
    public interface IPasswordProvider
    {
        IWritingSession StartWritingSession(string accountName);

        string ReadPassword();
        bool HasPassword();
        void DeletePassword();
    }
}
