/*
 * Holds the navigation names "Logins" and "Claims" as constants for eager loading of user data.
 */
namespace VideoOS.IdentityServer.Entities
{
    public static class VmsUserIncludes
    {
        public const string Logins = "Logins";
        public const string Claims = "Claims";
    }
}
