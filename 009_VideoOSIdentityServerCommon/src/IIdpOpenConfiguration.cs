/*
 * Read-only view of an OpenID Connect discovery document: the issuer, the key set URI and the
 * endpoint addresses; front-channel and back-channel logout support flags; and the supported
 * scopes, claims, grant types, response types and modes, token endpoint auth methods, signing
 * algorithms, subject types and code challenge methods, plus the server version. Endpoint
 * addresses are strings rather than Uri values, and the supported-value lists are string arrays.
 */
using Microsoft.IdentityModel.Protocols;

namespace VideoOS.IdentityServer.Common
{
    public interface IIdpOpenConfiguration
    {
        string Issuer { get; }
        string JwksUri { get; }
        string AuthorizationEndpoint { get; }
        string TokenEndpoint { get; }
        string UserInfoEndpoint { get; }
        string EndSessionEndpoint { get; }
        string CheckSessionIframe { get; }
        string RevocationEndpoint { get; }
        string IntrospectionEndpoint { get; }
        string DeviceAuthorizationEndpoint { get; }
        bool FrontChannelLogoutSupported { get; }
        bool FrontchannelLogoutSessionSupported { get; }
        bool BackchannelLogoutSupported { get; }
        bool BackchannelLogoutSessionSupported { get; }
        string[] ScopesSupported { get; }
        string[] ClaimsSupported { get; }
        string[] GrantTypesSupported { get; }
        string[] ResponseTypesSupported { get; }
        string[] ResponseModesSupported { get; }
        string[] TokenEndpointAuthMethodsSupported { get; }
        string[] IdTokenSigningAlgValuesSupported { get; }
        string[] SubjectTypesSupported { get; }
        string[] CodeChallengeMethodsSupported { get; }
        bool RequestParameterSupported { get; }
        string ServerVersion { get; }
    }
}
