/*
 * Immutable client settings: an absolute server base address, a client id and an optional grant
 * type, all checked on construction.
 */
using System;

namespace VideoOS.IdentityServer.Common
{
    public sealed class IdentityServerClientSettings : IIdentityServerClientSettings
    {

        /// <summary>
        /// The grant type values follow OAuth 2.0 token request grant_type strings, except
        /// windows_credentials, which is not a standard grant.
        /// </summary>
        public const string ProviderOidc = "OIDC";
        public const string GrantTypeWindows = "windows_credentials";
        public const string GrantTypeBasicUser = "password";
        public const string GrantTypeRefreshToken = "refresh_token";
        public const string GrantTypeSecret = "client_credentials";
        public const string GrantTypeAuthCode = "authorization_code";

        public Uri BaseServerAddress { get; }

        public string ClientId { get; }

        /// <summary>
        /// Stays null when the two-argument constructor is used.
        /// </summary>
        public string GrantType { get; }

        public IdentityServerClientSettings(Uri baseServerAddress, string clientId)
        {
            if (baseServerAddress == null)  throw new ArgumentNullException(nameof(baseServerAddress));
            // A relative Uri fails with ArgumentException; a null one fails just before, with
            // ArgumentNullException.
            if (!baseServerAddress.IsAbsoluteUri) throw new ArgumentException($"{baseServerAddress} can not be a relative uri", nameof(baseServerAddress));
            if (String.IsNullOrEmpty(clientId)) throw new ArgumentNullException(nameof(clientId));

            BaseServerAddress = baseServerAddress;
            ClientId = clientId;
        }

        public IdentityServerClientSettings(Uri baseServerAddress, string clientId, string grantType)
            : this(baseServerAddress, clientId)
        {
            // Runs after the chained base checks; a null or empty grant type throws
            // ArgumentNullException.
            if (String.IsNullOrEmpty(grantType)) throw new ArgumentNullException(nameof(grantType));

            GrantType = grantType;
        }
    }
}
