using System;
using System.Collections.Generic;
using System.Threading;
using Microsoft.Extensions.Logging;

namespace VideoOS.Common.Integration.Security
{
    using Identity = VideoOS.Management.Common.Identity;

    /// <summary>
    /// The instance form of <see cref="TokenHandler"/>: a cache of security tokens by value that a
    /// service checks its callers' tokens against. Where a token comes from (added, or fetched from
    /// the server on a miss) is up to the derived handler; expired tokens are purged every 5 minutes
    /// once they may be removed.
    /// </summary>
    public abstract class TokenHandlerBase
    {
        private const int MilliSecBetweenChecks = 300000; // 5 min.

        private readonly ILogger _logger;
        private readonly Timer _tokenTimer;

        protected TokenHandlerBase(ILogger logger)
        {
            _logger = logger;
            _tokenTimer = new Timer(CheckTokenExpirationTimeCallback, null, MilliSecBetweenChecks, MilliSecBetweenChecks);
        }

        /// <summary>
        /// The tokens by value; lock it to use it.
        /// </summary>
        protected Dictionary<string, SecurityToken> Tokens { get; } = new Dictionary<string, SecurityToken>();

        /// <summary>
        /// Lets an expired token pass <see cref="CheckToken(string)"/>, for a calling service that
        /// cannot be reached to renew it.
        /// </summary>
        public bool RelaxedTokenCheck { get; set; }

        /// <summary>Adds a token, or updates the identity of the one of the same value.</summary>
        protected abstract void AddToken(SecurityToken securityToken);

        /// <summary>The token of the value, or null where it is unknown.</summary>
        protected abstract SecurityToken FindToken(string token);

        public TokenStatus CheckToken(string token)
        {
            return VerifyToken(FindToken(token), token, true);
        }

        public TokenStatus CheckToken(SecurityToken securityToken)
        {
            return VerifyToken(securityToken, securityToken != null ? securityToken.Value : "null", true);
        }

        /// <summary>
        /// The token and its status; null unless it is Ok (an expired token is never relaxed here).
        /// </summary>
        public SecurityToken GetToken(string token, out TokenStatus tokenStatus)
        {
            SecurityToken securityToken = FindToken(token);
            tokenStatus = VerifyToken(securityToken, token, false);
            return tokenStatus == TokenStatus.Ok ? securityToken : null;
        }

        public SecurityToken GetToken(string token)
        {
            TokenStatus tokenStatus;
            return GetToken(token, out tokenStatus);
        }

        /// <summary>Updates the identity of a known token.</summary>
        public void UpdateTokenIdentity(string token, Identity identity)
        {
            lock (Tokens)
            {
                SecurityToken securityToken;
                if (Tokens.TryGetValue(token, out securityToken))
                    securityToken.Identity = identity;
            }
        }

        /// <summary>Stops the purge.</summary>
        public virtual void Close()
        {
            _tokenTimer.Dispose();
        }

        private TokenStatus VerifyToken(SecurityToken securityToken, string token, bool allowRelaxedTokenCheck)
        {
            TokenStatus status = TokenStatus.Invalid;
            if (securityToken != null)
            {
                if (securityToken.IsExpired)
                    status = allowRelaxedTokenCheck && RelaxedTokenCheck ? TokenStatus.Ok : TokenStatus.Expired;
                else
                    status = TokenStatus.Ok;
            }
            if (status != TokenStatus.Ok)
                _logger?.LogWarning("Token verify failed: {Token} - {Status}", token, status);
            return status;
        }

        private void CheckTokenExpirationTimeCallback(object state)
        {
            try
            {
                lock (Tokens)
                {
                    var removable = new List<string>();
                    foreach (SecurityToken securityToken in Tokens.Values)
                    {
                        if (securityToken.IsExpiredAndOkToRemove)
                            removable.Add(securityToken.Value);
                    }
                    foreach (string token in removable)
                    {
                        Tokens.Remove(token);
                        _logger?.LogInformation("Token deleted ({TokenCount})", Tokens.Count);
                    }
                }
            }
            catch (Exception ex) when (!(ex is OutOfMemoryException))
            {
                _logger?.LogError("CheckTokenExpirationTimeCallback, ex: {Exception}", ex);
            }
        }
    }
}
