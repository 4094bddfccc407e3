/*
 * Settings for one external OpenID Connect login provider, which BuildOptions turns into handler
 * options. The context stores ClientSecret protected and makes Authority and DisplayName unique,
 * so no two providers can share either value.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace VideoOS.IdentityServer.Entities
{
    public class LoginProvider
    {
        [Required]
        [Key]
        public Guid Id { get; set; }

        [Required]
        [MaxLength(100)]
        public string ClientId { get; set; }
        [Required]
        public string ClientSecret { get; set; }
        [Required]
        [MaxLength(450)]
        public string CallBackPath { get; set; }
        [Required]
        [MaxLength(450)]
        public string Authority { get; set; }
        [Required]
        [MaxLength(100)]
        public string DisplayName { get; set; }
        /// <summary>
        /// JSON array of extra scope strings; null or empty adds none beyond the defaults.
        /// </summary>
        public string Scopes { get; set; }
        [Required]
        [MaxLength(100)]
        public string UserNameClaimType { get; set; }
        public bool PromptForLogin { get; set; }
        public bool Enabled { get;set; }
    }
}
