using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Mobile.Portable.Utilities;

namespace VideoOS.Mobile.Server.Service.TwoStepsVerification
{
    /// <summary>
    /// Manages two-step verification sessions for mobile users
    /// </summary>
    public class SessionManager
    {
        /// <summary>Default session timeout in minutes</summary>
        private const int SessionTimeoutInMinutes = 20;
        
        /// <summary>Lock object for thread safety when accessing session dictionary</summary>
        private readonly object _lockObject = new object();

        /// <summary>
        /// Dictionary mapping usernames to their session information
        /// Key: username, Value: Dictionary of DeviceId -> LastActivity
        /// </summary>
        private readonly Dictionary<string, Dictionary<Guid, DateTime>> _twoStepsVerifiedSessions 
            = new Dictionary<string, Dictionary<Guid, DateTime>>();
            
        /// <summary>Current session timeout duration</summary>
        private TimeSpan _sessionTimeout = TimeSpan.FromMinutes(SessionTimeoutInMinutes);

        /// <summary>Function to provide current time (allows customization for testing)</summary>
        private Func<DateTime> _timeProvider = () => DateTime.UtcNow;

        /// <summary>Gets the current session timeout value</summary>
        /// <value>Current session timeout duration</value>
        public TimeSpan SessionTimeout => _sessionTimeout;

        /// <summary>Initializes session manager with configuration settings</summary>
        /// <param name="settings">Dictionary of configuration settings</param>
        public void InitFromConfigSettings(Dictionary<string, string> settings)
        {
            // A null settings dictionary keeps the current timeout rather than resetting it to the
            // default.
            if (settings != null)
            {
                // A missing or non-integer value falls back to the 20 minute default; zero or
                // negative values parse and are used as given.
                if (settings.ContainsKey("TwoStepsVerificationSessionTimeOut") &&
                    int.TryParse(settings["TwoStepsVerificationSessionTimeOut"], out int sessionTimeoutInMinutes))
                {
                    _sessionTimeout = TimeSpan.FromMinutes(sessionTimeoutInMinutes);
                }
                else
                {
                    _sessionTimeout = TimeSpan.FromMinutes(SessionTimeoutInMinutes);
                }
            }

            // Runs even with null settings, so expired sessions are purged with the current
            // timeout and time provider.
            ClearExpiredSessions();
        }

        /// <summary>Initializes session manager with custom time provider for testing</summary>
        /// <param name="settings">Dictionary of configuration settings</param>
        /// <param name="timeProvider">Function to provide current time</param>
        public void InitWithTimeProvider(Dictionary<string, string> settings, Func<DateTime> timeProvider)
        {
            // Set before initialization so the expiry sweep inside InitFromConfigSettings already
            // uses the supplied clock.
            _timeProvider = timeProvider;
            InitFromConfigSettings(settings);
        }

        /// <summary>
        /// Clears all expired sessions from the session dictionary
        /// Thread-safe operation that removes sessions older than SessionTimeout
        /// </summary>
        private void ClearExpiredSessions()
        {
            lock (_lockObject)
            {
                DateTime now = _timeProvider();
                // Expired devices are removed from each user's inner dictionary first; users left
                // with no devices are then collected for removal.
                List<KeyValuePair<string, Dictionary<Guid, DateTime>>> expiredUsers = _twoStepsVerifiedSessions.Foreach(
                    sessionPerUser =>
                    {
                        List<KeyValuePair<Guid, DateTime>> expiredSessions = 
                            sessionPerUser.Value?.Where(session => now - session.Value > _sessionTimeout).ToList();
                        expiredSessions?.ForEach(session => sessionPerUser.Value.Remove(session.Key));
                    })
                    .Where(user => user.Value.Count == 0)?.ToList();

                // Users are removed in a second pass because the outer dictionary cannot be
                // modified while it is being enumerated.
                expiredUsers?.Foreach(expiredSessionPerUser =>
                {
                    _twoStepsVerifiedSessions.Remove(expiredSessionPerUser.Key);
                });
            }
        }

        /// <summary>
        /// Registers a successful login for a user and device
        /// </summary>
        /// <param name="username">Username of the logged in user</param>
        /// <param name="deviceId">Device ID where login occurred</param>
        public void RegisterSuccessfulLogin(string username, Guid deviceId)
        {
            lock (_lockObject)
            {
                // Users are created on first login so that the inner dictionary always exists for
                // later lookups.
                if (!_twoStepsVerifiedSessions.ContainsKey(username))
                {
                    _twoStepsVerifiedSessions.Add(username, new Dictionary<Guid, DateTime>());
                }

                // A repeated login for the same device overwrites its timestamp and restarts the
                // timeout.
                _twoStepsVerifiedSessions[username][deviceId] = _timeProvider();
            }
        }
        
        /// <summary>
        /// Unregisters a session for a specific user and device
        /// </summary>
        /// <param name="username">Username to unregister</param>
        /// <param name="deviceId">Device ID to unregister</param>
        public void UnregisterSession(string username, Guid deviceId)
        {
            lock (_lockObject)
            {
                if (_twoStepsVerifiedSessions.ContainsKey(username) && 
                    _twoStepsVerifiedSessions[username].ContainsKey(deviceId))
                {
                    _twoStepsVerifiedSessions[username].Remove(deviceId);
                    // Users with no remaining devices are removed, keeping the invariant that no
                    // user entry holds an empty dictionary.
                    if (_twoStepsVerifiedSessions[username].Count == 0)
                    {
                        _twoStepsVerifiedSessions.Remove(username);
                    }
                }
            }
        }

        /// <summary>
        /// Updates the last activity timestamp for a valid session
        /// </summary>
        /// <param name="userName">Username of the session to keep alive</param>
        /// <param name="deviceId">Device ID of the session to keep alive</param>
        public void KeepAliveSession(string userName, Guid deviceId)
        {
            lock (_lockObject)
            {
                DateTime now = _timeProvider();
                // An expired session is not revived; only a session still inside the timeout has
                // its activity time refreshed.
                if (deviceId != Guid.Empty 
                    && !string.IsNullOrWhiteSpace(userName)
                    && _twoStepsVerifiedSessions.ContainsKey(userName) 
                    && _twoStepsVerifiedSessions[userName].ContainsKey(deviceId)
                    && now - _twoStepsVerifiedSessions[userName][deviceId] < _sessionTimeout)
                {
                    // With a 20 minute timeout, a keep-alive at minute 19 pushes expiry to minute
                    // 39 from the original login.
                    _twoStepsVerifiedSessions[userName][deviceId] = _timeProvider();
                }
            }
        }

        /// <summary>
        /// Checks if a session is valid for the given user and device
        /// </summary>
        /// <param name="sid">Session identifier (username)</param>
        /// <param name="deviceId">Device ID to check</param>
        /// <returns>True if session is valid and active, false otherwise</returns>
        public bool CheckIfSessionIsValid(string sid, Guid deviceId)
        {
            bool response = false;
            lock (_lockObject)
            {
                DateTime now = _timeProvider();
                // Expired entries are judged as invalid here but not removed; removal happens only
                // in the expiry sweep or on unregister.
                if (deviceId != Guid.Empty 
                    && !string.IsNullOrWhiteSpace(sid) 
                    && _twoStepsVerifiedSessions.ContainsKey(sid)
                    && _twoStepsVerifiedSessions[sid].ContainsKey(deviceId)
                    && now - _twoStepsVerifiedSessions[sid][deviceId] < _sessionTimeout)
                {
                    response = true;
                }
            }

            return response;
        }
    }
}
