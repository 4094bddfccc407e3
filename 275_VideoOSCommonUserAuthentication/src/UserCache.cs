/*
 * Tracks logged-on users by SID in an expiring memory cache and raises log-on and log-off events.
 * AddOrUpdateUser stores the user, which restarts its 10-minute lifetime, and raises log-on only
 * when the SID was not already cached. When an entry expires without being renewed, the cache's
 * removal callback raises log-off. Each subscriber is started separately on the thread pool and is
 * not waited for.
 */
using System;
using System.Runtime.Caching;
using Microsoft.Extensions.Logging;
using VideoOS.WebService.Common.SecurityService;

namespace VideoOS.Common.UserAuthentication
{
    internal class UserCache : IUserCache, IDisposable
    {
        private readonly ILogger _logger;

        // Inner cache used by the users cache. Allows to set an expiration time on the items of the cache.
        private readonly IMemoryCacheWrapper<IUser> _validatedUsers;

        private event EventHandler<UserEventArgs> _userLogOnEvent;
        private event EventHandler<UserEventArgs> _userLogOffEvent;

        public UserCache(
            ILogger logger,
            IMemoryCacheWrapper<IUser> validatedUserCache)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));

            _validatedUsers = validatedUserCache ?? throw new ArgumentNullException(nameof(validatedUserCache));
            // These are set here, before any item is stored, because the wrapper reads
            // ExpirationTime and RemovedCallback at each Set. Each user entry therefore lasts 10
            // minutes from its latest AddOrUpdateUser.
            _validatedUsers.ExpirationTime = TimeSpan.FromMinutes(10);
            _validatedUsers.RemovedCallback = UserItemRemoved;
        }

        public void UserItemRemoved(CacheEntryRemovedArguments args)
        {
            // Only expiry counts as log-off. Replacing an entry through a later Set removes it for
            // a different reason and raises nothing.
            if (args.RemovedReason == CacheEntryRemovedReason.Expired)
            {
                var validatedUser = args.CacheItem.Value as IUser;
                if (validatedUser != null)
                {
                    FireUserLogOff(validatedUser);
                    if (validatedUser.Type == UserType.AccessControlUser)
                    {
                        _logger.LogDebug(this.GetPrefixedLogFormat("AC User logged off: '{0}' SID: '{1}'"), validatedUser.Name, validatedUser.Sid);
                    }
                    else
                    {
                        _logger.LogDebug(this.GetPrefixedLogFormat("User logged off: '{0}' SID: '{1}'"), validatedUser.Name, validatedUser.Sid);
                    }
                }
            }
        }

        private void FireUserLogOn(IUser user)
        {
            // BeginInvoke on a multicast delegate throws when more than one handler is attached,
            // so each subscriber is started on its own.
            FireUserEvent(_userLogOnEvent, user); // using fire and forget here to prevent locking validation threads and simplify error handling
        }

        private void FireUserLogOff(IUser user)
        {
            FireUserEvent(_userLogOffEvent, user); // using fire and forget here to prevent locking validation threads and simplify error handling
        }

        private void FireUserEvent(EventHandler<UserEventArgs> handlers, IUser user)
        {
            if (handlers == null)
            {
                return;
            }
            foreach (EventHandler<UserEventArgs> handler in handlers.GetInvocationList())
            {
                handler.BeginInvoke(this, new UserEventArgs(user), null, null);
            }
        }

        public void AddOrUpdateUser(IUser user)
        {
            if (user == null)
            {
                throw new ArgumentNullException(nameof(user));
            }
            if (string.IsNullOrWhiteSpace(user.Sid))
            {
                throw new ArgumentException("Null or empty SID value not allowed", nameof(user));
            }

            // The existence check runs before Set, so renewing a cached SID is not reported as a
            // new log-on. For example, two calls for the same SID within 10 minutes give one
            // log-on event.
            var exists = GetUser(user.Sid) != null;
            _validatedUsers.Set(user.Sid, user);
            if (!exists)
            {
                FireUserLogOn(user);
                if (user.Type == UserType.AccessControlUser)
                {
                    _logger.LogDebug(this.GetPrefixedLogFormat("AC User logged on: '{0}' SID: '{1}'"), user.Name, user.Sid);
                }
                else
                {
                    _logger.LogDebug(this.GetPrefixedLogFormat("User logged on: '{0}' SID: '{1}'"), user.Name, user.Sid);
                }
            }
        }

        public IUser GetUser(string sid)
        {
            if (sid == null)
            {
                throw new ArgumentNullException(nameof(sid));
            }
            // Returns null for an unknown or expired SID. An empty string passes the null check
            // here, but the wrapper throws ArgumentException for it.
            return _validatedUsers.Get(sid);
        }

        public event EventHandler<UserEventArgs> UserLogOnEvent
        {
            // FireUserEvent receives the delegate value at the moment of firing, so subscribers
            // added while an event is being raised are not included in that round.
            add => _userLogOnEvent += value;
            remove => _userLogOnEvent -= value;
        }

        public event EventHandler<UserEventArgs> UserLogOffEvent
        {
            add => _userLogOffEvent += value;
            remove => _userLogOffEvent -= value;
        }

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                _validatedUsers.Dispose();
            }
        }
    }
}
