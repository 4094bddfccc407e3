using System;

namespace VideoOS.Platform.OAuth
{
    /// <summary>
    /// Represents a cache with OpenIDConnect token which is refreshed when needed/used.
    /// </summary>
    public interface IDrarivelTokenCache : IDisposable
    {
        /// <summary>
        /// The OpenIDConnect token.
        /// </summary>
        string Token { get; }

        /// <summary>
        /// Checks whether the token needs refreshing or not.
        /// </summary>
        /// <returns>True if the token has expired.</returns>
        bool IsTokenExpired();

        /// <summary>
        /// Retrieves a claim value from the token.
        /// </summary>
        /// <param name="key">The key to look up in the token.</param>
        /// <returns>The requested claim value or null.</returns>
        string GetClaimValue(string key);
    }
}
