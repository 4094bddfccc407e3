using VideoOS.Utilities.Database.KeyManagement.PasswordProvider;

namespace VideoOS.Mobile.KeyManagement
{
    internal static class PasswordProviderExtensions
    {
        /// <summary>
        /// Writes a password.
        /// </summary>
        /// <param name="provider">provider.</param>
        /// <param name="password">The password to be encrypted.</param>
        /// <param name="accountName">Account name to which the password belongs.</param>
        public static void WritePassword(this IPasswordProvider provider, string password, string accountName)
        {
            // Disposing the session is what completes the write, so the using block must enclose
            // Write.
            using (var session = provider.StartWritingSession(accountName))
            {
                session.Write(password);
            }
        }
    }
}
