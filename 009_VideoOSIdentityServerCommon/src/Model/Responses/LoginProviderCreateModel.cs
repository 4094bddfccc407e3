using System;

namespace VideoOS.IdentityServer.Common.Model.Responses
{
    /// <summary>
    /// Instance of an external providers for login.
    /// </summary>
    public class LoginProviderCreateModel
    {
        /// <summary>
        /// The unique authentication schema name of the identity provider.
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// The client id this identity provider uses for login.
        /// </summary>
        public string ClientId { get; set; }

        /// <summary>
        /// The client secret used to login.
        /// </summary>
        public string ClientSecret { get; set; }

        /// <summary>
        /// The <see cref="IClientSecretGenerator.ClientSecretType"/> used to generate the client secret.
        /// </summary>
        public string ClientSecretType { get; set; }

        /// <summary>
        /// The callback path after successful login. Usually not used.
        /// </summary>
        public string CallbackPath { get; set; }

        /// <summary>
        /// The authority of the external identity provider.
        /// </summary>
        public string Authority { get; set; }

        /// <summary>
        /// The localized visible name of this provider.
        /// </summary>
        public string DisplayName { get; set; }

        /// <summary>
        /// The allowed scopes of this identity provider.
        /// </summary>
        public string[] Scopes { get; set; }

        /// <summary>
        /// The default claim which is used as username.
        /// </summary>
        public string UserNameClaimType { get; set; }

        /// <summary>
        /// If should always prompt for login.
        /// </summary>
        public bool PromptForLogin { get; set; }

        /// <summary>
        /// If the provider is enabled. Will be false by default when created to mitigate for test cases.
        /// Should be updated to true when you are ready to make it active.
        /// </summary>
        public bool Enabled { get; set; }
    }
}
