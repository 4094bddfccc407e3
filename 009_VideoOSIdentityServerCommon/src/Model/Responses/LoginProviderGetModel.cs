using System;

namespace VideoOS.IdentityServer.Common.Model.Responses
{
    /// <summary>
    /// A model to hold the external provider information in case of external user login.
    /// </summary>
    public class LoginProviderGetModel
    {
        /// <summary>
        /// XPAM Authorization Server generated Id for the external provider. This is the Id that will
        /// be generated when adding the external provider in the XPAM Authorization Server instance.
        /// </summary>
        /// <value>
        /// The login provider identifier.
        /// </value>
        public Guid Id { get; set; }

        /// <summary>
        /// Client identifier of the external provider. This identifier will be used for the XPAM Authorization Server
        /// when redirection to the external provider authorization grant request is issued.
        /// </summary>
        /// <value>
        /// The client identifier.
        /// </value>
        public string ClientId { get; set; }

        /// <summary>
        /// Secret of the external provider. This is generally the hash secret that XPAM Authorization server understands
        /// during authorization grant code request from the external provider.
        /// </summary>
        /// <value>
        /// The secret.
        /// </value>
        public string ClientSecret { get; set; }

        /// <summary>
        /// Hash type of the client_secret. This is an optional field.
        /// </summary>
        /// <value>
        /// Type of the secret.
        /// </value>
        public string ClientSecretType { get; set; }

        /// <summary>
        /// Callback path within this external provider instance where the XPAM Authorization Server will
        /// get the authorization grant code receivable. If this field is absent XPAM Authorization server will utilise
        /// a standard path where during authorization grant rdirects, which is /signig-in-oidc.
        /// </summary>
        /// <value>
        /// The callback path.
        /// </value>
        public string CallbackPath { get; set; }

        /// <summary>
        /// URI of the Authorization server for the external provider. id the external provider specifies that within the 
        /// discovery document. This is a mandatory field.
        /// </summary>
        /// <value>
        /// The authority.
        /// </value>
        public string Authority { get; set; }

        /// <summary>
        /// Display name for the external provider instance. This display name will be reflection in the
        /// external providers button in the web client.
        /// </summary>
        /// <value>
        /// The name of the display.
        /// </value>
        public string DisplayName { get; set; }

        /// <summary>
        /// List of supported claims for the XPAM user. This is a mandatory field that the XPAM rest server will
        /// utilise if the JWT token does not provide a scopes or scope claim.
        /// </summary>
        /// <value>
        /// The scopes.
        /// </value>
        public string[] Scopes { get; set; }

        /// <summary>
        /// If the JWT token claims does not specify the claim type for the user name, which can be fetched from
        /// the user information endpoint of the external provider. This is an optional field. If not specified
        /// will strictly follow the OpenID connect specification.
        /// </summary>
        /// <value>
        /// Type of the user name claim.
        /// </value>
        public string UserNameClaimType { get; set; }

        /// <summary>
        /// Client instance can control the prompt for the external provides when the web client requests
        /// that UI.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [prompt for login]; otherwise, <c>false</c>.
        /// </value>
        public bool PromptForLogin { get; set; }

        /// <summary>
        /// This flag can enable disable an external provider on the fly, while not removing the
        /// external provider instance. This is an optional field to avoid scripting or command line ways
        /// of disabling an external provider instance.
        /// </summary>
        /// <value>
        ///   <c>true</c> if enabled; otherwise, <c>false</c>.
        /// </value>
        public bool Enabled { get; set; }
    }
}
