/*
 * Serves as the deserialization target for an identity provider's OpenID Connect discovery
 * document, with Newtonsoft.Json binding each property to the snake_case key named in its
 * JsonProperty attribute. Keys missing from the JSON leave their defaults: null for strings and
 * arrays, false for the booleans. A false flag can therefore mean either that the feature is
 * declared unsupported or that the provider did not state it.
 */
using Newtonsoft.Json;

namespace VideoOS.IdentityServer.Common
{
    public sealed class IdpOpenConfiguration : IIdpOpenConfiguration
    {
        [JsonProperty("issuer")]
        public string Issuer { get; set; }

        /// <summary>
        /// This is the URL where the provider publishes its signing keys, kept as a string; nothing
        /// here parses or checks it.
        /// </summary>
        [JsonProperty("jwks_uri")]
        public string JwksUri { get; set; }

        [JsonProperty("authorization_endpoint")]
        public string AuthorizationEndpoint { get; set; }

        [JsonProperty("token_endpoint")]
        public string TokenEndpoint { get; set; }

        [JsonProperty("userinfo_endpoint")]
        public string UserInfoEndpoint { get; set; }

        [JsonProperty("end_session_endpoint")]
        public string EndSessionEndpoint { get; set; }

        [JsonProperty("check_session_iframe")]
        public string CheckSessionIframe { get; set; }

        [JsonProperty("revocation_endpoint")]
        public string RevocationEndpoint { get; set; }

        [JsonProperty("introspection_endpoint")]
        public string IntrospectionEndpoint { get; set; }

        [JsonProperty("device_authorization_endpoint")]
        public string DeviceAuthorizationEndpoint { get; set; }

        [JsonProperty("frontchannel_logout_supported")]
        public bool FrontChannelLogoutSupported { get; set; }

        [JsonProperty("frontchannel_logout_session_supported")]
        public bool FrontchannelLogoutSessionSupported { get; set; }

        [JsonProperty("backchannel_logout_supported")]
        public bool BackchannelLogoutSupported { get; set; }

        [JsonProperty("backchannel_logout_session_supported")]
        public bool BackchannelLogoutSessionSupported { get; set; }

        /// <summary>
        /// This and the other arrays stay null rather than empty when the key is absent, so
        /// consumers must null-check before iterating.
        /// </summary>
        [JsonProperty("scopes_supported")]
        public string[] ScopesSupported { get; set; }

        [JsonProperty("claims_supported")]
        public string[] ClaimsSupported { get; set; }

        [JsonProperty("grant_types_supported")]
        public string[] GrantTypesSupported { get; set; }

        [JsonProperty("response_types_supported")]
        public string[] ResponseTypesSupported { get; set; }

        [JsonProperty("response_modes_supported")]
        public string[] ResponseModesSupported { get; set; }

        [JsonProperty("token_endpoint_auth_methods_supported")]
        public string[] TokenEndpointAuthMethodsSupported { get; set; }

        [JsonProperty("id_token_signing_alg_values_supported")]
        public string[] IdTokenSigningAlgValuesSupported { get; set; }

        [JsonProperty("subject_types_supported")]
        public string[] SubjectTypesSupported { get; set; }

        [JsonProperty("code_challenge_methods_supported")]
        public string[] CodeChallengeMethodsSupported { get; set; }

        [JsonProperty("request_parameter_supported")]
        public bool RequestParameterSupported { get; set; }

        /// <summary>
        /// server_version is not a standard discovery key; IdpServerInformation parses it as a
        /// System.Version for its version checks, so a value that is not in dotted-number form
        /// makes those checks throw.
        /// </summary>
        [JsonProperty("server_version")]
        public string ServerVersion { get; set; }
    }
}
