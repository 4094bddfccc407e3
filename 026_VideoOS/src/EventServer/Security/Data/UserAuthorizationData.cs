using System;
using VideoOS.Common.UserAuthentication;
using VideoOS.EventServer.Common.Domain;

namespace VideoOS.EventServer.Security.Data
{
    /// <summary>
    /// A class containing data for authorization timeout cache
    /// </summary>
    public class AuthorizationTimeoutCacheData
    {
        /// <summary>
        /// The authorization state
        /// </summary>
        public AuthorizationType Authorization
        {
            get;
            private set;
        }

        /// <summary>
        /// The timestamp for when this cache entry was last checked on
        /// the security communication level.
        /// </summary>
        public DateTime LastChecked
        {
            get;
            private set;
        }

        public AuthorizationTimeoutCacheData(AuthorizationType authorization, DateTime lastChecked)
        {
            Authorization = authorization;
            LastChecked = lastChecked;
        }
    }
}

namespace VideoOS.EventServer.Security.Authorization
{
    /// <summary>
    /// A class containing user authorization data.
    /// </summary>
    public class UserAuthorizationData
    {
        private DateTime _refreshTimestamp;
        private IUser _user;

        public UserAuthorizationData(DateTime timestamp, IUser user)
        {
            _refreshTimestamp = timestamp;
            _user = user;
        }

        #region Properties

        public DateTime RefreshTimestamp
        {
            get { return _refreshTimestamp; }
            // Settable so a refresh can move the timestamp without replacing the user.
            set { _refreshTimestamp = value; }
        }

        public IUser User
        {
            get { return _user; }
        }

        #endregion
    }
}
