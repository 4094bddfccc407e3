using System;
using VideoOS.Common.Integration.Security;

namespace VideoOS.Server
{
    /// <summary>
    /// The server's security tokens: issues tokens for Windows identities and answers token
    /// lookups from the process-wide token store (VideoOS.Common.Integration.Security.TokenHandler),
    /// which also expires them.
    /// </summary>
    public sealed class ServerTokenHandler
    {
        /// <summary>
        /// Issues a token for the identity of the SID (read from the identity cache) that expires
        /// after the timeout.
        /// </summary>
        public SecurityToken GetNewToken(string sid, TimeSpan timeout)
        {
            var identity = ServerCallContext.GetCallingUser(sid);
            var securityToken = new SecurityToken(identity, Environment.MachineName, null, (int)timeout.TotalMinutes);
            TokenHandler.AddToken(securityToken);
            return securityToken;
        }

        /// <summary>The token, or null when it is unknown or expired.</summary>
        public SecurityToken GetToken(string token) => TokenHandler.GetToken(token);

        /// <summary>The token, or null with the status Expired or Invalid.</summary>
        public SecurityToken GetToken(string token, out TokenStatus status)
        {
            SecurityToken securityToken = TokenHandler.GetToken(token, out TokenHandler.TokenStatus tokenStatus);
            status = (TokenStatus)tokenStatus;
            return securityToken;
        }

        public SecurityToken[] GetAllTokens() => TokenHandler.GetAllTokens();

        /// <summary>Stops the store's expiry timer and drops the tokens (server shutdown).</summary>
        public void Close() => TokenHandler.Close();

        /// <summary>
        /// Reads the identities of the tokens held again from the identity cache, so that tokens
        /// issued before the server loaded its configuration carry the current memberships.
        /// </summary>
        public void UpdateSecurityToken()
        {
            foreach (SecurityToken securityToken in TokenHandler.GetAllTokens())
            {
                if (securityToken.Identity != null && !string.IsNullOrEmpty(securityToken.Identity.Sid))
                    TokenHandler.UpdateTokenIdentity(securityToken.Value, ServerCallContext.GetCallingUser(securityToken.Identity.Sid));
            }
        }
    }
}
