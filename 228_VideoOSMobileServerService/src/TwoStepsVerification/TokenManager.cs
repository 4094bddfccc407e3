using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Extensions.Logging;
using VideoOS.Mobile.Management;
using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.Utilities;
using VideoOS.Mobile.TwoStepsVerification.Common;

namespace VideoOS.Mobile.Server.Service.TwoStepsVerification
{
    /// <summary>
    /// Manages two-step verification tokens for mobile users
    /// </summary>
    public class TokenManager
    {
        /// <summary>Default maximum number of retry attempts for token validation</summary>
        private const int MaxTokenRetries = 3;
        
        /// <summary>Default maximum token timeout in minutes</summary>
        private const int MaxTokenTimeoutInMin = 5;
        
        /// <summary>Dictionary mapping usernames to their issued verification codes</summary>
        private readonly Dictionary<string, IssuedCode> _issuedCodes = new Dictionary<string, IssuedCode>();
        
        /// <summary>Lock object for thread safety when accessing token dictionary</summary>
        private readonly object _lockObject = new object();
        
        /// <summary>Current token time-to-live duration</summary>
        private TimeSpan _codeTtlDuration = TimeSpan.FromMinutes(MaxTokenTimeoutInMin);
        
        /// <summary>Current maximum number of retry attempts allowed</summary>
        private int _maxTokenRetries = MaxTokenRetries;

        /// <summary>
        /// Clears all expired tokens from the token dictionary
        /// Thread-safe operation that removes tokens older than TTL or with excessive retry count
        /// </summary>
        private void ClearExpiredTokens()
        {
            lock (_lockObject)
            {
                // Tokens use the system UTC clock directly and are not affected by any custom time
                // provider.
                DateTime now = DateTime.UtcNow;
                // Codes whose attempts are used up are also dropped, not just those past their
                // lifetime.
                List<KeyValuePair<string, IssuedCode>> expiredTokens = _issuedCodes.Where(kvp => 
                    now - kvp.Value.IssuedTimeStamp > _codeTtlDuration || kvp.Value.RetryCount >= _maxTokenRetries)?.ToList();

                expiredTokens?.Foreach(expiredToken => _issuedCodes.Remove(expiredToken.Key));
            }
        }

        /// <summary>
        /// Initializes token manager with configuration settings
        /// </summary>
        /// <param name="settings">Dictionary of configuration settings</param>
        public void InitFromConfigSettings(Dictionary<string, string> settings)
        {
            try
            {
                if (settings != null)
                {
                    // Only the retry count is read here; the default applies when the lookup fails.
                    _maxTokenRetries = DictionaryHelper.GetProperty(settings, "TwoStepsVerificationSessionNumTries", out int numTries) ? numTries : MaxTokenRetries;
                    if (DictionaryHelper.GetProperty(settings, "TwoStepsVerificationTokenTimeoutSec", out int tokenTimeoutSec))
                    {
                        // The configured value is in seconds, unlike the default, which is given
                        // in minutes (5 minutes equals 300 seconds).
                        _codeTtlDuration = TimeSpan.FromSeconds(tokenTimeoutSec);
                    }
                    else
                    {
                        _codeTtlDuration = TimeSpan.FromMinutes(MaxTokenTimeoutInMin);
                    }                   
                }

                ClearExpiredTokens();
            }
            catch (Exception e)
            {
                // A failure is logged and swallowed, so any settings applied before the exception
                // stay in effect.
                Log.Instance.LogError(e, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Adds a verification code for a user, replacing any existing code
        /// </summary>
        /// <param name="userName">Username to associate with the code</param>
        /// <param name="code">Verification code to store</param>
        public void AddCodeForUser(string userName, string code)
        {
            lock (_lockObject)
            {
                // Only one code is kept per user, so issuing a new code invalidates the earlier
                // one and resets its attempts.
                if (_issuedCodes.ContainsKey(userName))
                {
                    _issuedCodes.Remove(userName);
                }
                
                var issuedCode = new IssuedCode(code)
                {
                    IssuedTimeStamp = DateTime.UtcNow,
                    RetryCount = 0
                };
                _issuedCodes.Add(userName, issuedCode);
            }
        }
        
        /// <summary>
        /// Validates a verification code for a user
        /// </summary>
        /// <param name="username">Username to validate code for</param>
        /// <param name="code">Verification code to validate</param>
        /// <returns>True if code is valid and not expired, false otherwise</returns>
        public bool ValidateCode(string username, string code)
        {
            bool response = false;
            lock (_lockObject)
            {
                if (_issuedCodes.ContainsKey(username))
                {
                    var now = DateTime.UtcNow;
                    // The attempt is counted before comparing, so with 3 allowed retries the third
                    // attempt can still succeed but no fourth attempt is accepted.
                    _issuedCodes[username].RetryCount++;
                    // Codes are compared by exact, case-sensitive string equality.
                    response = _issuedCodes[username].Code == code 
                        && now - _issuedCodes[username].IssuedTimeStamp <= _codeTtlDuration
                        && _issuedCodes[username].RetryCount <= _maxTokenRetries;

                    // A code is removed after successful use, after expiry, or once the last
                    // allowed attempt has been spent, so a valid code works only once.
                    if (response || now - _issuedCodes[username].IssuedTimeStamp > _codeTtlDuration ||
                        _issuedCodes[username].RetryCount == _maxTokenRetries)
                    {
                        _issuedCodes.Remove(username);
                    }
                }
            }

            return response;
        }
    }
}
