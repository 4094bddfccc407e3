/*
 * Bundles login values (CalbeviaUrl, mode, user name, password) into an object fixed at
 * construction, since every property is get-only.
 */
using VideoOS.Platform;
using VideoOS.Platform.Login;

namespace UFilterCommon
{
    public class LoginSettings
    {
        public string CalbeviaUrl { get; }
        public LoginMode Mode { get; }
        public string UserName { get; }
        public string Password { get; }
        /// <summary>
        /// Arguments are stored unchecked, so nulls pass through.
        /// </summary>
        public LoginSettings(string calbeviaUrl, LoginMode mode, string userName, string password)
        {
            CalbeviaUrl = calbeviaUrl;
            Mode = mode;
            UserName = userName;
            Password = password;
        }
    }
}
