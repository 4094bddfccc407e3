/*
 * Request body for creating an external login provider, with validation that limits ClientId and
 * DisplayName to 100 characters and the other strings to 450.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace VideoOS.IdentityServer.Model.Requests
{
    public class LoginProviderForCreationModel
    {
        [Required]
        public Guid Id { get; set; }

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
        /// AllowEmptyStrings lets an empty claim type pass, while null still fails.
        /// </summary>
        [MaxLength(100)]
        [Required(AllowEmptyStrings = true)]
        public string UserNameClaimType { get; set; }

        public bool PromptForLogin { get; set; }

        /// <summary>
        /// A new provider stays disabled unless the request sets Enabled.
        /// </summary>
        public bool Enabled { get; set; } = false;
    }
}
