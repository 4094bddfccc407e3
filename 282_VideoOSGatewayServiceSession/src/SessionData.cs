using System;
using VideoOS.Platform;

namespace VideoOS.GatewayService.Session
{
    /// <summary>
    /// Wrapper class containing additional state connected to the session.
    /// </summary>
    internal class SessionData
    {
        private DateTime _lastAccessed;
        private UserContext _userContext;

        public SessionData(string oauthToken, UserContext userContext)
        {
            OAuthToken = oauthToken;
            // A new session counts as just accessed, so it cannot expire before one full timeout
            // has passed.
            _lastAccessed = DateTime.UtcNow;
            _userContext = userContext;
        }
        /// <summary>
        /// OAuth cookie
        /// </summary>
        public string OAuthToken { get; set; }
        /// <summary>
        /// Updates last access time.
        /// </summary>
        public UserContext Context { 
            // Reading the context counts as an access, so the cleanup timer's own read also
            // refreshes the time.
            get
            {
                _lastAccessed = DateTime.UtcNow;
                return _userContext;
            }
            set
            {
                _lastAccessed = DateTime.UtcNow;
                _userContext = value;
            }
        }
        /// <summary>
        /// Returns last access time as UTC.
        /// </summary>
        public DateTime LastAccessed
        {
            get { return _lastAccessed; }
        }
    }
}
