/*
 * Response shape for a login provider. It mirrors the creation request's fields, Id included, but
 * has no validation attributes or defaults.
 */
using System;

namespace VideoOS.IdentityServer.Model.Responses
{
    public class LoginProviderDto
    {
        public Guid Id { get; set; }
        public string ClientId { get; set; }

        public string ClientSecret { get; set; }

        public string CallBackPath { get; set; }

        public string Authority { get; set; }

        public string DisplayName { get; set; }

        public string[] Scopes { get; set; }
        public string UserNameClaimType { get; set; }

        public bool PromptForLogin { get; set; }

        public bool Enabled { get; set; }
    }
}
