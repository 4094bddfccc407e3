/*
 * Keeps an in-memory table of issued security tokens, keyed by their token string, and answers
 * lookups against it. GetNewToken creates a token and stores it through AddToken. VerifyToken,
 * GetToken and GetAllTokens treat expired tokens as absent, but CheckForTokenPresent and GetSid
 * still match them. A timer runs on a thread-pool thread while callers use the table, so every
 * access locks the dictionary; Close stops the timer and empties the table.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace VideoOS.Shared.Security
{
    public class TokenHandler
    {
        /// <summary>
        /// 300000 ms is five minutes. It is both the delay before the first expiry sweep and the
        /// interval between sweeps.
        /// </summary>
        private const int milliSecBetweenChecks = 300000;
        private Dictionary<string, SecurityToken> _tokens = new Dictionary<string, SecurityToken>();
        private System.Threading.Timer _tokenTimer;

        #region Constructors
        public TokenHandler()
        {
            _tokenTimer = new System.Threading.Timer(
                                                new TimerCallback(this.CheckTokenExpiration),   // callback, a delegate to TimerCallback, which represent the method to execute
                                                null,                                           // The argument passed to the callback
                                                milliSecBetweenChecks,                          // The amount of time to delay before the callback is invoked, in milliseconds
                                                milliSecBetweenChecks);                         // The time interval between invocations of the callback, in milliseconds
        }

        #endregion Constructors


        #region Public methods

        public void Close()
        {
            // After Close no sweep runs again. AddToken still accepts tokens, but nothing removes
            // them any more.
            lock (_tokens)
            {
                _tokenTimer.Dispose();
                _tokenTimer = null;
                _tokens.Clear();
            }
        }

        public SecurityToken GetNewToken(string sid, string domainUserName)
        {
            SecurityToken newToken;
            newToken = new SecurityToken(sid, domainUserName);
            AddToken(newToken);
            return newToken;
        }

        public void AddToken(SecurityToken securityToken)
        {
            lock (_tokens)
            {
                // If the token string is already present, the existing entry is kept and the new
                // object is ignored, so the first registration wins.
                if (!_tokens.ContainsKey(securityToken.Token))
                {
                    _tokens.Add(securityToken.Token, securityToken);
                }
            }
        }

        public bool VerifyToken(string token)
        {
            bool result = false;
            lock (_tokens)
            {
                SecurityToken st;
                // An unknown token and an expired one both return false. An expired token stays in
                // the table until a sweep removes it after the grace period.
                if(_tokens.TryGetValue(token, out st))
                {
                    result = !st.IsExpired;
                }
            }
            return result;
        }

        /// <summary>
        /// Checks for the existence of a token. This is not a verified token!
        /// </summary>
        public bool CheckForTokenPresent(string token)
        {
            bool result = false;
            lock (_tokens)
            {
                SecurityToken st;
                result = _tokens.TryGetValue(token, out st);
            }
            return result;
        }

        public SecurityToken GetToken(string token)
        {
            SecurityToken result = null;
            lock (_tokens)
            {
                SecurityToken st;
                if (_tokens.TryGetValue(token, out st) && !st.IsExpired)
                {
                    result = st;
                }
            }
            return result;
        }

        #endregion Public methods


        #region private methods

        /// <summary>
        /// Candidates are gathered in a first loop and removed in a second, because a Dictionary
        /// cannot be changed while its Values are being enumerated.
        /// </summary>
        private void CheckTokenExpiration(Object state)
        {
            //remove timeout
            List<SecurityToken> toRemove = new List<SecurityToken>();
            lock (_tokens)
            {
                foreach (SecurityToken st in _tokens.Values)
                {
                    // Removal waits ExtraTimeBeforeRemoval (five minutes) past expiry. With the
                    // default one-hour lifetime, a token becomes removable 65 minutes after
                    // registration and is dropped by the next five-minute sweep.
                    if (st.IsExpiredAndOkToRemove)
                    {
                        toRemove.Add(st);
                    }
                }
                foreach (SecurityToken st in toRemove)
                {
                    _tokens.Remove(st.Token);
                }
            }
        }

        /// <summary>
        /// Get all non-expired tokens.
        /// </summary>
        public SecurityToken[] GetAllTokens()
        {
            SecurityToken[] result = null;
            lock (_tokens)
            {
                // An empty table returns null rather than an empty array. A table holding only
                // expired tokens returns an empty array, so callers must handle both results.
                if (_tokens.Count > 0)
                {
                    List<SecurityToken> allValidTokens = new List<SecurityToken>();
                    foreach (SecurityToken st in _tokens.Values)
                    {
                        if (!st.IsExpired)
                        {
                            allValidTokens.Add(st);
                        }
                    }
                    result = allValidTokens.ToArray();
                }
            }
            return result;
        }

        public string GetSid(string token)
        {
            string sid = string.Empty;
            lock (_tokens)
            {
                SecurityToken st;
                // This does not check expiry, so an expired token that is still in the table
                // yields its user id. An unknown token yields an empty string.
                if (_tokens.TryGetValue(token, out st))
                {
                    sid = st.UserID;
                }
            }
            return sid;
        }

        /// <summary>
        /// Returns the well-known SID of the Everyone group.
        /// </summary>
        public string GetGlobalSid()
        {
            return "S-1-1-0";
        }

        #endregion
    }
}
