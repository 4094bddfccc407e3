/*
 * Holds the Razor Pages area name and page paths. The login path carries the area,
 * "/Identity/Account/Login", while FullPagePaths omit it.
 */
namespace VideoOS.IdentityServer.Pages
{
    internal static class AreaConstants
    {
        public const string IdentityArea = "Identity";
        public const string IdentityLoginPath = $"/{IdentityArea}/Account/Login";
        /// <summary>
        /// These strings match the page names passed to RedirectToPage inside the area, such as
        /// "/Account/Manage/ChangePassword".
        /// </summary>
        public class FullPagePaths
        {
            public const string Login = "/Account/Login";
            public const string ChangePassword = "/Account/Manage/ChangePassword";
            public const string LoginError = "/Account/LoginError";
            public const string Logout = "/Account/Logout";
            public const string Error = "/Error";
        }
    }
}
