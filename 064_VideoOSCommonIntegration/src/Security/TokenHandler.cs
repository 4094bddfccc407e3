using System;
using System.Collections.Generic;
using VideoOS.Diagnostics.Logging;
using System.Threading;

using VideoOS.Common.Integration.Threading;
using VideoOS.Management.Common;

namespace VideoOS.Common.Integration.Security
{
    using Identity = VideoOS.Management.Common.Identity;

    /// <summary>
    /// Client side handling of security tokens received from a Service running on a different computer.
    /// </summary>
    public static class TokenHandler
    {
        #region Private.members

        private static readonly ILog Logger = LogManager.GetLogger("SecurityTokenHandler");
        private const int milliSecBetweenChecks = 300000;                                 // 5 min.

        /// <summary>
        /// Both the due time and the period are milliSecBetweenChecks: 300000 ms = 5 min. The first
        /// purge runs 5 minutes after the class is first used.
        /// </summary>
        private static Timer _tokenTimer = new Timer(CheckTokenExpirationTimeCallback, null, milliSecBetweenChecks, milliSecBetweenChecks);
        private static Dictionary<string, SecurityToken> _tokens = new Dictionary<string, SecurityToken>();
        /// <summary>
        /// Timeout value for the delegate.call to the connected Service
        /// </summary>
        public static int RequestTimeoutMs = 20000;                   // 20 sec.
        private static ITokenRequestCallback tokenRequestCallback = null;
        /// <summary>
        /// Maximum number of worker threads used by the internal thread pool for requesting tokens from the connected service.
        /// </summary>
        public static int MaxWorkerThreads = 25;
        private static SmartThreadPool smartThreadPool = null;
        /// <summary>
        /// Guarded by the _tokens lock, like _tokens itself.
        /// </summary>
        private static Dictionary<string, TokenWaitObject> pendingRequests = new Dictionary<string, TokenWaitObject>();
        private static bool useRelaxedTokenCheck = false;
        #endregion Private.members

        #region Static constructor

        static TokenHandler()
        {
            Logger.LogInfo("TokenHandler started");
        }
        #endregion Static constructor

        #region Public methods

        /// <summary>
        /// Close and cleanup.
        /// </summary>
        public static void Close()
        {
            // The timer is stopped under the same lock the purge callback uses, and the store is
            // emptied in that same step.
            lock (_tokens)
            {
                _tokenTimer.Dispose();
                _tokenTimer = null;
                Logger.LogInfo("TokenHandler stopped ({0} tokens deleted)", _tokens.Count);
                _tokens.Clear();
            }
        }

        /// <summary>
        /// Set callback facility used for getting tokens from the connected Service
        /// </summary>
        /// <param name="tokenCallback">interface reference</param>
        public static void SetTokenRequestCallback(ITokenRequestCallback tokenCallback)
        {
            // Passing null turns off remote lookups: FindToken then only searches the local store.
            tokenRequestCallback = tokenCallback;
            if (tokenCallback != null)
            {
                // MaxWorkerThreads is read only here, so changing it later has no effect until the
                // callback is set again. Each non-null call creates a new pool.
                smartThreadPool = new SmartThreadPool(60000, MaxWorkerThreads, 2);
            }
        }

        /// <summary>
        /// Option to bypass "expired" token check - if the calling service is not ready to be contacted when renewing an token.
        /// </summary>
        public static void SetRelaxedTokenCheck(bool relaxedTokenCheck)
        {
            useRelaxedTokenCheck = relaxedTokenCheck;
        }

        /// <summary>
        /// Get a new token (creating a new token) from the client service
        /// </summary>
        /// <param name="identity">identity object. Valid security info for a non client connecting service with class=Service, identifier=service name.</param>
        /// <param name="lanAddress">Server network address on local LAN</param>
        /// <param name="wanAddress">Server network address on Internet</param>
        /// <param name="timeoutMinutes">token timeout in minutes</param>
        public static SecurityToken GetNewToken(Identity identity, string lanAddress, string wanAddress, int timeoutMinutes)
        {
            var st = new SecurityToken(identity, lanAddress, wanAddress, timeoutMinutes);
            Logger.LogInfo("Token created: {0}, RegTime = {1} {2}", st.Value, st.RegistrationTime.ToShortDateString(), st.RegistrationTime.ToShortTimeString());
            AddToken(st);
            return st;
        }

        /// <summary>
        /// Add a token from a possible foreign source/service
        /// </summary>
        public static void AddToken(SecurityToken securityToken)
        {
            // An existing entry with the same Value is kept and only its Identity is replaced. The
            // passed instance is not stored, so its other fields are ignored.
            SecurityToken st;
            lock (_tokens)
            {
                st = null;
                if (_tokens.TryGetValue(securityToken.Value, out st))
                {
                    st.Identity = securityToken.Identity; // Update
                    Logger.LogInfo("Token updated ({0}): {1}", _tokens.Count, st.Value);
                }
                else
                {
                    _tokens.Add(securityToken.Value, securityToken); // New
                    Logger.LogInfo("Token added ({0}): {1}", _tokens.Count, securityToken.Value);
                }
            }
        }

        public enum TokenStatus
        {
            Ok, Expired, Invalid
        }
        /// <summary>
        /// Check token and get token status
        /// </summary>
        /// <param name="token">token</param>
        /// <returns>token status</returns>
        public static TokenStatus CheckToken(string token)
        {
            // Lookup may block while an unknown token is fetched from the connected service.
            SecurityToken st = FindToken(token);
            return VerifyToken(st, token, true); // Do allow relaxed check
        }

        /// <summary>
        /// Check token (and get new one if expired and relaxed token check is enabled)
        /// </summary>
        /// <param name="securityToken">token</param>
        /// <returns>token status</returns>
        public static TokenStatus CheckToken(SecurityToken securityToken)
        {
            // The "null" string is used only for the warning log when no token object is passed.
            return VerifyToken(securityToken, (securityToken != null) ? securityToken.Value : "null", true); // Do allow relaxed check
        }

        /// <summary>
        /// Get token and token status
        /// </summary>
        /// <param name="token">token value</param>
        /// <param name="tokenStatus">out: token status</param>
        public static SecurityToken GetToken(string token, out TokenStatus tokenStatus)
        {
            SecurityToken st = FindToken(token);
            // GetToken never relaxes, so an expired token gives status Expired and a null result
            // even when relaxed checking is on.
            tokenStatus = VerifyToken(st, token, false); // Don't allow relaxed check
            if (tokenStatus != TokenStatus.Ok)
            {
                st = null;
            }
            return st;
        }

        /// <summary>
        /// Get token
        /// </summary>
        /// <param name="token">token value</param>
        public static SecurityToken GetToken(string token)
        {
            TokenStatus st;
            return GetToken(token, out st);
        }
        #endregion Public methods

        #region private methods

        /// <summary>
        /// Relaxed checking turns Expired into Ok only when the caller allows it and
        /// SetRelaxedTokenCheck(true) was called. An unknown (null) token is always Invalid. Every
        /// non-Ok result is logged with the token value.
        /// </summary>
        private static TokenStatus VerifyToken(SecurityToken securityToken, string token, bool allowRelaxedTokenCheck)
        {
            TokenStatus st = TokenStatus.Invalid;
            if (securityToken != null)
            {
                if (securityToken.IsExpired)
                {
                    if (allowRelaxedTokenCheck && useRelaxedTokenCheck)
                    {
                        st = TokenStatus.Ok;
                    }
                    else
                    {
                        st = TokenStatus.Expired;
                    }
                }
                else
                {
                    st = TokenStatus.Ok;
                }
            }
            if (st != TokenStatus.Ok)
            {
                Logger.LogWarning("Token verify failed: {0} - {1}", token, st.ToString());
            }
            return st;
        }

        private class TokenWaitObject
        {
            public string Token;
            public bool Done;
            public TokenWaitObject(string token)
            {
                Token = token;
            }
        }

        /// <summary>
        /// Worker for FindToken. Any failure except OutOfMemoryException is logged and swallowed,
        /// so waiters are still released and simply find no token.
        /// </summary>
        private static object threadPoolCallback(object obj)
        {
            TokenWaitObject two = obj as TokenWaitObject;
            SecurityToken st = null;
            try
            {
                Logger.LogInfo("Requested token from server: " + two.Token);
                st = tokenRequestCallback.GetSecurityToken(two.Token);
                if (st == null)
                {
                    Logger.LogWarning("Token requested from server failed (null token returned): " + two.Token);
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Logger.LogError("Token requested from server failed. Token: {0}; Exception: {1}", two.Token, ex.Message);
            }
            // Holding _tokens while adding the token, removing the pending entry and pulsing means
            // a waiter that wakes always sees the stored token. AddToken takes the same lock
            // again, which Monitor allows on one thread.
            lock (_tokens)
            {
                if (st != null)
                {
                    AddToken(st);
                }
                // Removing the entry lets a later miss for the same value start a fresh request.
                pendingRequests.Remove(two.Token);
                lock (two)
                {
                    two.Done = true;
                    Monitor.PulseAll(two);
                }
            }
            return two;
        }

        /// <summary>
        /// Looks the token up locally; on a miss with a callback set, fetches it from the connected
        /// service and blocks the caller for up to RequestTimeoutMs (20000 ms by default). Returns
        /// null if the token is still unknown after that.
        /// </summary>
        private static SecurityToken FindToken(string token)
        {
            SecurityToken st = null; ;
            TokenWaitObject two = null;
            lock (_tokens)
            {
                if (!_tokens.TryGetValue(token, out st))
                {
                    // pendingRequests keeps one request per token value: only the first caller for
                    // a missing token queues work, and later callers wait on the same
                    // TokenWaitObject.
                    if ((tokenRequestCallback != null) && !pendingRequests.TryGetValue(token, out two))
                    {
                        two = new TokenWaitObject(token);
                        pendingRequests.Add(token, two);
                        smartThreadPool.QueueWorkItem(threadPoolCallback, two);
                    }
                }
            }
            // The wait happens outside the _tokens lock so the worker can take it to store the
            // result and wake the waiters.
            if (two != null)
            {
                lock (two)
                {
                    if (!two.Done)
                    {
                        Monitor.Wait(two, RequestTimeoutMs);
                    }
                }
                // The dictionary is read again after waking because the wait object carries no
                // result. A timeout and a failed request both leave st null here.
                lock (_tokens)
                {
                    _tokens.TryGetValue(token, out st);
                }
            }
            return st;
        }

        /// <summary>
        /// Returns null when no tokens are stored, but an empty array when every stored token is
        /// expired. Callers must handle both.
        /// </summary>
        public static SecurityToken[] GetAllTokens()
        {
            SecurityToken[] securityTokens = null;
            lock (_tokens)
            {
                if (_tokens.Count > 0)
                {
                    var list = new List<SecurityToken>();
                    foreach (SecurityToken st in _tokens.Values)
                    {
                        if (!st.IsExpired)
                        {
                            list.Add(st);
                        }
                    }
                    securityTokens = list.ToArray();
                }
            }
            Logger.LogDebug("GetAllTokens, count = " + ((securityTokens != null) ? securityTokens.Length.ToString() : "0"));
            return securityTokens;
        }

        /// <summary>
        /// Runs every 5 minutes on the timer. Only tokens with IsExpiredAndOkToRemove are purged,
        /// so an expired token can stay listed until that flag allows removal.
        /// </summary>
        private static void CheckTokenExpirationTimeCallback(object state)
        {
            try
            {
                var delTokens = new List<SecurityToken>();
                lock (_tokens)
                {
                    foreach (SecurityToken st in _tokens.Values)
                    {
                        if (st.IsExpiredAndOkToRemove)
                        {
                            delTokens.Add(st);
                        }
                    }
                    // Removal happens in a second loop because a Dictionary cannot be changed
                    // while it is being enumerated.
                    foreach (SecurityToken st in delTokens)
                    {
                        _tokens.Remove(st.Value);
                        Logger.LogInfo("Token deleted ({0}): {1} ", _tokens.Count, st.Value);
                    }
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Logger.LogError("CheckTokenExpirationTimeCallback, ex: {0}", ex);
            }
        }
        #endregion Private methods

        /// <summary>
        /// Update the Identity on an existing security/API token.
        /// An API token resides in the security/API token handler until the token times out and the renew timer removes it.
        /// The class Identity describe current security level of the end-user.
        /// In some cases end-user authentication may take some time. For example: a workflow state may require online identification.
        /// </summary>
        /// <param name="token">security Api Token</param>
        /// <param name="identity">current security level of the end-user</param>
        public static void UpdateTokenIdentity(string token, Identity identity)
        {
            SecurityToken st;
            lock (_tokens)
            {
                st = null;
                if (_tokens.TryGetValue(token, out st))
                {
                    st.Identity = identity; // Update
                }
            }
        }
    }
}
