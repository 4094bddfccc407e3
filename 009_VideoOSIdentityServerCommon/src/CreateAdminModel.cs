/*
 * Plain data holder with one settable Identity string and no validation or behavior.
 */
namespace VideoOS.IdentityServer.Common
{
    public class CreateAdminModel
    {
        public string Identity { get; set; }
    }
}
