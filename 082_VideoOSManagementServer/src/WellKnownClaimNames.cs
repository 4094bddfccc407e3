/*
 * Claim type names and one grant type URN as plain strings; most are lowercase, but System is
 * capitalised, and Exchange holds the OAuth token-exchange grant type.
 */
namespace VideoOS.Management.Server
{
    public static class WellKnownClaimNames
    {
        public const string Amr = "amr";
        public const string Sub = "sub";
        public const string Exp = "exp";
        public const string Name = "name";
        public const string Pwd = "pwd";
        public const string System = "System";
        public const string External = "external";
        public const string Exchange = "urn:ietf:params:oauth:grant-type:token-exchange";
        public const string UpdatedAt = "updated_at";
    }
}
