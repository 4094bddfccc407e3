using System;
using System.Runtime.Caching;
using VideoOS.Common.UserAuthenticationCache.Extensions;
using VideoOS.Common.UserAuthenticationCache.User;
using VideoOS.Diagnostics.Logging;

namespace VideoOS.Common.UserAuthenticationCache.Cache

{
    /// <summary>
    /// Manages server wide authenticated user cache
    /// </summary>
	internal class UserCache : IUserCache, IDisposable
	{
        private readonly ILog _logger;
	    private readonly IMemoryCacheWrapper<IUser> _validatedUsers;

	    /// <summary>
	    /// Constructor
	    /// </summary>
	    /// <param name="logger">Logging class to use</param>
        /// <param name="validatedUserCache">Cache wrapper to use</param>
        public UserCache( ILog logger, IMemoryCacheWrapper<IUser> validatedUserCache)
		{
            // Both dependencies are required; the cache wrapper is configured here with the expiry
            // and removal callback, so it must be non-null before any user is added.
            if (logger == null)
                throw new ArgumentNullException("logger");
            if (validatedUserCache == null)
                throw new ArgumentNullException("validatedUserCache");

            _logger = logger;

            _validatedUsers = validatedUserCache;
		    // Every entry lives ten minutes from its last Set; a user who is not re-added within
		    // that window is treated as logged off.
		    _validatedUsers.ExpirationTime = TimeSpan.FromMinutes(10);
            // Removal notifications drive the log-off event, so this must be wired before the
            // first Set or early expirations go unreported.
            _validatedUsers.RemovedCallback = UserItemRemoved;
		}

        /// <summary>
        /// Called to indicate that a user has expired from the cache
        /// </summary>
        /// <param name="args"></param>
	    public void UserItemRemoved(CacheEntryRemovedArguments args)
        {
            // Only expiry counts as a log-off; replacing an entry through Set or disposing the
            // cache does not raise UserLogOffEvent.
            if (args.RemovedReason == CacheEntryRemovedReason.Expired)
            {
                // Values that are not IUser are ignored, so no event fires for them.
                var user = args.CacheItem.Value as IUser;
                if (user != null)
                {
                    FireUserLogOff(user);
                    if (user.Type == UserType.AccessControlUser)
                    {
                        _logger.LogDebug(this.GetPrefixedLogFormat("AC User logged off: '{0}' SID: '{1}'", "UserItemRemoved"), user.Name, user.Sid);
                    }
                    else
                    {
                        _logger.LogDebug(this.GetPrefixedLogFormat("User logged off: '{0}' SID: '{1}'", "UserItemRemoved"), user.Name, user.Sid);
                    }
                }
            }
        }

        private event EventHandler<UserEventArgs> _userLogOnEvent;
        /// <summary>
        /// User Logon event. Fires when a user transitions to logged on
        /// </summary>
        public event EventHandler<UserEventArgs> UserLogOnEvent
        {
            add { _userLogOnEvent += value; }
            remove { _userLogOnEvent -= value; }
        }

        /// <summary>
        /// Raises the log-on event asynchronously; nothing happens when there are no subscribers.
        /// </summary>
        private void FireUserLogOn(IUser user)
        {
            if (_userLogOnEvent != null)
            {
                // BeginInvoke runs the handlers on a thread-pool thread, so subscribers must not
                // assume they run on the caller's thread or before this method returns.
                foreach (EventHandler<UserEventArgs> handler in _userLogOnEvent.GetInvocationList())
                    handler.BeginInvoke(this, new UserEventArgs(user), null, null);
            }
        }

        private event EventHandler<UserEventArgs> _userLogOffEvent;

        /// <summary>
        /// User Logoff event. Fires when a user transitions to logged off
        /// </summary>
        public event EventHandler<UserEventArgs> UserLogOffEvent
        {
            add { _userLogOffEvent += value; }
            remove { _userLogOffEvent -= value; }
        }

        /// <summary>
        /// Raises the log-off event asynchronously; nothing happens when there are no subscribers.
        /// </summary>
        private void FireUserLogOff(IUser user)
        {
            if (_userLogOffEvent != null)
            {
                foreach (EventHandler<UserEventArgs> handler in _userLogOffEvent.GetInvocationList())
                    handler.BeginInvoke(this, new UserEventArgs(user), null, null);
            }
        }

        /// <summary>
        /// Adds or updates the provided user to the cache
        /// </summary>
        /// <param name="user"></param>
		public void AddOrUpdateUser(IUser user)
		{
			if (user == null)
				throw new ArgumentNullException("user");
			// The SID is the cache key, so a blank SID would make the user impossible to look up.
			if (string.IsNullOrWhiteSpace(user.Sid))
                throw new ArgumentException("Null or empty SID value not allowed", "user");

		    // The lookup must happen before Set, because afterwards the user would always appear
		    // to be present already.
		    var previousUser = GetUser(user.Sid);

            _validatedUsers.Set(user.Sid, user);

		    // Log-on fires only when the SID was absent; refreshing an existing user just renews
		    // its expiry without raising an event.
		    if (previousUser == null)
		    {
		        FireUserLogOn(user);
                if (user.Type == UserType.AccessControlUser)
		        {
		            _logger.LogDebug(this.GetPrefixedLogFormat("AC User logged on: '{0}' SID: '{1}'", "AddOrUpdateUser"), user.Name, user.Sid);
		        }
		        else
		        {
		            _logger.LogDebug(this.GetPrefixedLogFormat("User logged on: '{0}' SID: '{1}'", "AddOrUpdateUser"), user.Name, user.Sid);
		        }
		    }
		}

        /// <summary>
        /// Retrieves a user from the user cache
        /// </summary>
        /// <param name="sid">SID key for the user</param>
        /// <returns></returns>
        public IUser GetUser(string sid)
		{
            // An empty SID is accepted here and simply finds nothing; only null is rejected.
            if (sid == null)
                throw new ArgumentNullException("sid");

		    // Returns null when the SID is not cached or has already expired.
		    var validatedUser = _validatedUsers.Get(sid);

            return validatedUser;
		}

        #region IDisposable Members

        /// <summary>
        /// Dispose code to clean up used resources
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Mandatory Dispose implementation
        /// </summary>
        /// <param name="disposing"></param>
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
                // Disposing the wrapper ends the cache; later calls to it are not guarded here.
                _validatedUsers.Dispose();
			}
		}
		#endregion
	}
}
