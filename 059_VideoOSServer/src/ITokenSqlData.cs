using System;
using VideoOS.Common.Integration.Security;

namespace VideoOS.Server
{
    /// <summary>
    /// Token storage access.
    /// </summary>
    public interface ITokenSqlData
    {
        /// <summary>
        /// Adds a token for the specified sid.
        /// </summary>
        /// <param name="sid">The sid.</param>
        /// <param name="timeout">The timeout.</param>
        /// <returns>The new security token.</returns>
        SecurityToken AddToken(string sid, TimeSpan timeout);

        /// <summary>
        /// Deletes the token.
        /// </summary>
        /// <param name="token">The token.</param>
        void DeleteToken(string token);

        /// <summary>
        /// Clears the expired tokens.
        /// </summary>
        void ClearExpiredTokens();

        /// <summary>
        /// Gets all tokens.
        /// </summary>
        /// <param name="result">The tokens found.</param>
        /// <returns>True if the tokens could be read.</returns>
        bool GetAllTokens(out SecurityToken[] result);

        /// <summary>
        /// Gets the security token.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <returns>The security token.</returns>
        SecurityToken GetSecurityToken(string token);
    }
}
