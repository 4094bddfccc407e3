using System;
using System.Collections.Generic;
using System.Linq;
using System.Timers;
using Microsoft.Extensions.Logging;
using VideoOS.Platform;
using VideoOS.Platform.OAuth;
using VideoOS.Platform.SDK.OAuth;

namespace VideoOS.GatewayService.Session
{
    /// <summary>
    /// Where OAuth token specific sessions to the VMS are created and pooled.
    /// Will also cleanup sessions after a specified amount of time.
    /// </summary>
    public class SessionHandler : ISessionHandler
    {
        private ILogger<SessionHandler> _logger;
        private IMultiUserEnvironmentWrapper _multiUserEnvironmentWrapper;
        private TimeSpan _sessionTimeout;

        private Dictionary<string, SessionData> _sessions = new Dictionary<string, SessionData>();

        private System.Timers.Timer _cleanupTimer = new System.Timers.Timer();
        private object _sessionLock = new object();
        public SessionHandler(ILoggerFactory loggerFactory)
        {
            _multiUserEnvironmentWrapper = new MultiUserEnvironmentWrapper();
            _logger = loggerFactory.CreateLogger<SessionHandler>();
            
            SetupCleanup(TimeSpan.FromMinutes(30), TimeSpan.FromHours(1));
        }
        internal SessionHandler(ILoggerFactory loggerFactory, IMultiUserEnvironmentWrapper multiUserEnvironmentWrapper, TimeSpan cleanupInterval, TimeSpan sessionTimeout)
        {
            _logger = loggerFactory.CreateLogger<SessionHandler>();
            _multiUserEnvironmentWrapper = multiUserEnvironmentWrapper;
            SetupCleanup(cleanupInterval, sessionTimeout);
        }
        /// <summary>
        /// Internal no DRARIVEL login. DRARIVEL login is thread specific.
        /// </summary>
        /// <param name="externalSessionId">Session id supplied by the caller.</param>
        /// <param name="oauthToken">OAuth access token of the user.</param>
        /// <exception cref="UnauthorizedAccessException"></exception>
        /// <exception cref="ArgumentNullException"></exception>
        public UserContext GetUserContext(string externalSessionId, string oauthToken)
        {
            if (oauthToken == null)
                throw new ArgumentNullException(nameof(oauthToken));
            
            var tokenCache = new ManualDrarivelTokenCache(oauthToken);
            // Sessions are keyed on the token's "sub" claim, so a refreshed token for the same
            // user and external session reuses the same entry.
            var userKey = tokenCache.GetClaimValue("sub");
            var userSessionId = CreateUserSessionId(externalSessionId, userKey);

            // One lock guards the dictionary for both callers and the timer, so login and logout
            // never run at the same time for the same key.
            lock (_sessionLock)
            {   
                if (_sessions.TryGetValue(userSessionId, out var previousResult))
                {
                    // A different token for a known key is pushed into the live cache instead of
                    // logging in again.
                    if (previousResult.OAuthToken != oauthToken)
                    {
                        UpdateOauthToken(previousResult, oauthToken);
                    }
                    // Returning through Context marks the session as used, which keeps it off the
                    // cleanup timer's list.
                    return previousResult.Context;
                }

                IDrarivelTokenCache drarivelCache = new ManualDrarivelTokenCache(oauthToken);
                UserContext userContext;
                try
                {
                    userContext = _multiUserEnvironmentWrapper.CreateUserContext(drarivelCache);
                    // If creation or login throws a DRARIVELException, nothing is stored and the caller
                    // sees UnauthorizedAccessException with the same message.
                    _multiUserEnvironmentWrapper.Login(userContext); // With initial access token

                } catch (VideoOS.Platform.DRARIVELException e)
                {
                    _logger.LogError("Failed to login user context", e);
                    throw new UnauthorizedAccessException(e.Message);
                }
                // A login that returns without error but leaves the context unconnected is also
                // rejected, and the session is not cached.
                if (!_multiUserEnvironmentWrapper.IsLoggedIn(userContext, _multiUserEnvironmentWrapper.GetServerUri()))
                {
                    throw new UnauthorizedAccessException("Failed to login user");
                }
                _sessions.Add(userSessionId, new SessionData(oauthToken, userContext));
                return userContext;
            }
        }
        /// <summary>
        /// Only the first login setting's token cache is updated. If it is not a
        /// ManualDrarivelTokenCache, the stored token stays the same, so each later call with the new
        /// token tries again.
        /// </summary>
        private void UpdateOauthToken(SessionData sessionData, string oauthToken)
        {
            var oAuthToken = sessionData.Context.LoginSettings.First().IdentityTokenCache as ManualDrarivelTokenCache;
            if (oAuthToken != null)
            {
                oAuthToken.UpdateAccessToken(oauthToken);
                sessionData.OAuthToken = oauthToken;
            } else
            {
                _logger.LogWarning("Failed to update OAuth token on session");
            }

        }
        /// <summary>
        /// With the defaults, the timer fires every 30 minutes and removes sessions idle for over
        /// an hour, so a session can live up to about 90 minutes.
        /// </summary>
        private void SetupCleanup(TimeSpan cleanUpInterval, TimeSpan sessionTimeout)
        {
            _sessionTimeout = sessionTimeout;
            _cleanupTimer.Elapsed += _cleanupTimer_Elapsed;
            _cleanupTimer.Interval = cleanUpInterval.TotalMilliseconds;
            _cleanupTimer.Start();
        }
        /// <summary>
        /// Keys are gathered first and removed afterward, because removing entries while iterating
        /// the dictionary would throw.
        /// </summary>
        private void _cleanupTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            lock (_sessionLock)
            {
                List<string> deleteSessions = new List<string>();
                foreach (var session in _sessions)
                {
                    if (session.Value.LastAccessed < DateTime.UtcNow - _sessionTimeout)
                    {
                        _multiUserEnvironmentWrapper.Logout(session.Value.Context);
                        deleteSessions.Add(session.Key);
                    }
                }
                foreach (var session in deleteSessions)
                {
                    _sessions.Remove(session);
                }
            }
        }
        /// <summary>
        /// For example, external id "abc" and subject "u1" give "abc:u1"; a null external id gives
        /// ":u1".
        /// </summary>
        private string CreateUserSessionId(string sessionId, string userId)
        {
            return sessionId + ":" + userId;
        }
    }
}
