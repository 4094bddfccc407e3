/*
 * Request body for updating a login provider. It has the creation fields without an Id, under the
 * same length limits and Required rules.
 */
using System.ComponentModel.DataAnnotations;

namespace VideoOS.IdentityServer.Model.Requests
{
    public class LoginProviderForUpdateModel
    {
        [MaxLength(100)]
        [Required]
        public string ClientId { get; set; }

        [MaxLength(450)]
        [Required]
        public string ClientSecret { get; set; }

        [MaxLength(450)]
        [Required]
        public string CallBackPath { get; set; }

        [MaxLength(450)]
        [Required]
        public string Authority { get; set; }

        [MaxLength(100)]
        [Required]
        public string DisplayName { get; set; }

        public string[] Scopes { get; set; }

        /// <summary>
        /// An empty string is accepted here; only null fails the Required check.
        /// </summary>
        [MaxLength(100)]
        [Required(AllowEmptyStrings = true)]
        public string UserNameClaimType { get; set; }

        public bool PromptForLogin { get; set; }

        /// <summary>
        /// An omitted Enabled binds as false, so a request that leaves it out carries false.
        /// </summary>
        public bool Enabled { get; set; } = false;
    }
}
