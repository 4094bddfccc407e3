/*
 * Turns a stored login provider into OpenID Connect handler options. BuildOptions copies the
 * provider's authority, callback path, client id and secret for the authorization code flow with
 * query response mode. It signs in to the external Identity cookie scheme and fetches claims from
 * the user info endpoint. BuildOptions adds the openid, profile and email scopes first, then the
 * extra scopes that ScopesAsEnumerable parses from the provider's Scopes JSON.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Authentication.OpenIdConnect;
using Microsoft.AspNetCore.Identity;
using Newtonsoft.Json;
using VideoOS.IdentityServer.Entities;
using VideoOS.IdentityServer.Repositories;

namespace VideoOS.IdentityServer.Extensions
{
    public static class LoginProviderExtensions
    {
        public static OpenIdConnectOptions BuildOptions(this LoginProvider loginProvider)
        {
            var options = new OpenIdConnectOptions
            {
                RequireHttpsMetadata = true,
                SignInScheme = IdentityConstants.ExternalScheme,
                Prompt = loginProvider.PromptForLogin ? "login" : null,
                SignOutScheme = IdentityConstants.ApplicationScheme,
                Authority = loginProvider.Authority,
                CallbackPath = loginProvider.CallBackPath,
                ClientId = loginProvider.ClientId,
                ClientSecret = loginProvider.ClientSecret,
                ResponseType = "code",
                ResponseMode = "query",
                GetClaimsFromUserInfoEndpoint = true
            };

            // Maps every returned user claim except protocol and token bookkeeping values, so
            // issuer, expiry, nonce, hashes and similar fields do not become user claims.
            options.ClaimActions.MapAllExcept(
                "iss", // Ignore Issuer
                "nbf", // Ignore NotBefore
                "exp", // Ignore ExpirationTime
                "aud", // Ignore Audience
                "nonce",  // Ignore nonce for OpenIdConnect
                "iat", // Ignore IssuedAt
                "c_hash", // Ignore Authorization code hash
                "auth_time",  // Ignore AuthTime
                "jti", // Ignore JWT ID
                "ver", // Ignore Version
                "at_hash", // Ignore Access Token hash
                "updated_at"); // Ignore Updated At from Last Update Time do not update claims for existing user on subsequent logins

            options.Scope.Add("openid");
            options.Scope.Add("profile");
            options.Scope.Add("email");

            foreach (var scope in ScopesAsEnumerable(loginProvider))
            {
                options.Scope.Add(scope);
            }

            return options;
        }

        /// <summary>
        /// Null or empty Scopes yields no scopes, and a value such as ["offline_access","api"]
        /// yields those two. Malformed JSON is rethrown as ScopesFormatInvalidException with the
        /// parser error as its inner exception.
        /// </summary>
        public static IEnumerable<string> ScopesAsEnumerable(LoginProvider loginProvider)
        {
            IEnumerable<string> allScopes = Enumerable.Empty<string>();

            try
            {
                if (!string.IsNullOrEmpty(loginProvider.Scopes))
                {
                    allScopes = JsonConvert.DeserializeObject<List<string>>(loginProvider.Scopes);
                }

                return allScopes;
            }
            catch (JsonReaderException exception)
            {
                throw new ScopesFormatInvalidException("The 'scopes' value is invalid for the login provider.",
                    exception);
            }
        }
    }
}
