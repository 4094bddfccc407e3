using System;
using System.Linq;

namespace VideoOS.IdentityServer.Common.Utilities.Tokens
{
    /// <summary>
    /// A container for access, refresh, and ID Tokens.
    /// </summary>
    public sealed class IdpTokens : IIdpTokens
    {
        /// <summary>
        /// Initializes a new instances of <see cref="IdpTokens"/>.
        /// </summary>
        /// <param name="refreshToken">The refresh token from idp.</param>
        /// <param name="accessToken">The access token from idp.</param>
        /// <param name="idToken">The identity token from idp.</param>
        public IdpTokens(string refreshToken, string accessToken, string idToken)
        {
            // Empty strings are rejected like null and reported as ArgumentNullException.
            if (string.IsNullOrEmpty(refreshToken))
            {
                throw new ArgumentNullException(nameof(refreshToken));
            }

            if (string.IsNullOrEmpty(accessToken))
            {
                throw new ArgumentNullException(nameof(accessToken));
            }

            if (string.IsNullOrEmpty(idToken))
            {
                throw new ArgumentNullException(nameof(idToken));
            }

            RefreshToken = refreshToken;
            AccessToken = accessToken;
            IdToken = idToken;
        }

        /// <inheritdoc />
        public string RefreshToken { get; }

        /// <inheritdoc />
        public string AccessToken { get; }

        /// <inheritdoc />
        public string IdToken { get; }
    }
}
