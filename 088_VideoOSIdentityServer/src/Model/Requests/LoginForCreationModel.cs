/*
 * Request body linking a user to an external login. UserId, LoginProviderId and ProviderKey are
 * required, UserId is also checked by IsGuid, and the display name is optional.
 */
using System.ComponentModel.DataAnnotations;
using VideoOS.IdentityServer.Attributes;

namespace VideoOS.IdentityServer.Model.Requests
{
    public class LoginForCreationModel
    {
        [Required]
        [IsGuid]
        public string UserId { get; set; }

        [Required]
        public string LoginProviderId { get; set; }

        [Required]
        public string ProviderKey { get; set; }

        public string ProviderDisplayName { get; set; }
    }
}
