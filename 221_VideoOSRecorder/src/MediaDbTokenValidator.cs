/*
 * Checks tokens presented to the media database. While started, a non-empty token is validated
 * through the OpenID handler and accepted only if it carries an aud claim equal to "mediadb",
 * ignoring case. Validations run one at a time under a lock, and after Stop every new call returns
 * false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using Microsoft.Extensions.Logging;
using VideoOS.IdentityServer.Common.Handlers;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Validate a token received from the media database
    /// </summary>
    internal sealed class MediaDbTokenValidator : IValidateTokenHandlerEx, VideoOS.Database.IValidateTokenHandler
    {
        private readonly IOpenIdTokenHandler _openIdTokenHandler;
        private readonly Microsoft.Extensions.Logging.ILogger _logger;
        private volatile bool _isRunning;
        private readonly object _validationLock = new object();

        public MediaDbTokenValidator(Uri authorizationServerAddress, Microsoft.Extensions.Logging.ILogger logger)
        {
            _openIdTokenHandler = new OpenIdTokenHandler(authorizationServerAddress, false);
            _logger = logger;
        }

        /// <summary>
        /// Start validating
        /// </summary>
        public void Start()
        {
            _isRunning = true;
        }

        /// <summary>
        /// Stop validating, return false for every request
        /// </summary>
        public void Stop()
        {
            _isRunning = false;
        }

        // Note that the Token validation generally uses the aud claim to determine the resource that a token is intended for
        bool VideoOS.Database.IValidateTokenHandler.ValidateToken(string tokenRawData)
        {
            // Checked here and again inside the lock, so a call that waits on the lock while Stop
            // runs is rejected instead of validated.
            if (!_isRunning)
            {
                return false;
            }
            if (string.IsNullOrEmpty(tokenRawData))
            {
                _logger.LogWarning($"Token validation failed (empty token)");
                return false;
            }
            try
            {
                lock (_validationLock)
                {
                    if (!_isRunning)
                    {
                        return false;
                    }

                    List<string> requiredClaims = new List<string>()
                    {
                        "mediadb"
                    };

                    // Blocks on the async validation; a failure in the task surfaces as
                    // AggregateException, which is the only exception type caught below.
                    ClaimsPrincipal principal = _openIdTokenHandler.ValidateToken(tokenRawData).Result;

                    // Every required audience must be present; with the single entry, this needs
                    // at least one aud claim whose value is "mediadb" in any letter case.
                    bool isValid = requiredClaims.All((claim) => principal.HasClaim(mc => mc.Type.Equals("aud", StringComparison.OrdinalIgnoreCase) &&
                                                                                            mc.Value.Equals(claim, StringComparison.OrdinalIgnoreCase)));
                    if (!isValid)
                    {
                        _logger.LogWarning($"Token validation failed");
                    }
                    else
                    {
                        _logger.LogDebug($"Token validation succeeded");
                    }
                    return isValid;
                }
            }
            catch (AggregateException aggEx)
            {
                // Logs only the message of the first inner exception.
                _logger.LogError("Token validation failed, ex:" + aggEx.InnerException.Message);
                return false;
            }
        }
    }
}
