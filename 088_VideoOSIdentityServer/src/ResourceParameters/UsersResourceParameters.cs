/*
 * Holds user query filters: username, claim type and claim value.
 */
namespace VideoOS.IdentityServer.ResourceParameters
{
    public class UsersResourceParameters
    {
        public string Username { get; set; }

        public string ClaimType { get; set; }

        public string ClaimValue { get; set; }
    }
}
