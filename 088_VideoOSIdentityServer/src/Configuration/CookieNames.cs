/*
 * Defines the names of the cookies the app uses; each name is the ".IDP." prefix plus a suffix, so
 * Session becomes ".IDP.Session".
 */
namespace VideoOS.IdentityServer.Configuration
{
    internal static class CookieNames
    {
        private const string Prefix = ".IDP.";
        public const string Application = $"{Prefix}Application";
        public const string TempDataProvider = $"{Prefix}TempDataProvider";
        public const string Session = $"{Prefix}Session";
        public const string Antiforgery = $"{Prefix}XSRF-CSRF";
        public const string Culture = $"{Prefix}Culture";
    }
}
