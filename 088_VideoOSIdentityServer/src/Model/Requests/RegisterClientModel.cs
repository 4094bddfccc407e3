/*
 * Request body for registering a client: a name of 1 to 40 characters, grant types that default to
 * client_credentials, required scopes and optional redirect URIs.
 */
using System.ComponentModel.DataAnnotations;

namespace VideoOS.IdentityServer.Model.Requests
{
    public class RegisterClientModel
    {
        [Required]
        [StringLength(40, MinimumLength = 1)]
        public string ClientName { get; set; }

        /// <summary>
        /// Required on an array rejects only null, so an empty array passes.
        /// </summary>
        [Required]
        public string[] ClientGrantTypes { get; set; } = new[] {"client_credentials"};


        [Required]
        public string[] ClientScopes { get; set; }

        public string[] ClientRedirectUris { get; set; }
    }
}
