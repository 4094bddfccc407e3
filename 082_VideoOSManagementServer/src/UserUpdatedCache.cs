using System;
using System.Collections.Generic;
using System.Threading;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Process-wide map from user id to last-checked time. The reader-writer lock guards the
    /// dictionary. Each entry's own lock guards its LastModified.
    /// </summary>
    internal class UserUpdatedCache
    {
        // Keeping track of time when user was modified...
        private Dictionary<Guid, UserUpdateInfo> _users = new Dictionary<Guid, UserUpdateInfo>();
        /// <summary>
        /// Not recursive by default, which the upgradeable-to-write pattern below relies on.
        /// </summary>
        private ReaderWriterLockSlim _usersLock = new ReaderWriterLockSlim();

        /// <summary>
        /// Gets instance for this singleton object.
        /// </summary>
        public static UserUpdatedCache Instance { get; } = new UserUpdatedCache();

        /// <summary>
        /// Returned for unknown users. Any real LastModified after it marks the user as changed.
        /// </summary>
        public static DateTime LastModifiedMinValue = new DateTime(1970, 1, 1, 10, 0, 0, DateTimeKind.Utc); // 'Not in cache' - immediately check for changes...

        // Not used as singleton...
        public UserUpdatedCache()
        {
        }

        /// <summary>
        /// Find "last updated" for user - if nor found is 'LastModifiedMinValue' returned.
        /// (For trigger, user will immediately be checked and "last updated", stored in database, can then be features for the "last chacked for changes" in role mapping)
        /// </summary>
        /// <param name="userId">UserId - guid</param>
        /// <returns>DateTime for last modification - LastModifiedMinValue if not in cache</returns>
        public DateTime FindUserLastModified(Guid userId)
        {
            UserUpdateInfo ret = null;
            _usersLock.EnterReadLock();
            try
            {
                // The read lock covers the lookup only. The entry's value is read under its own
                // lock.
                _users.TryGetValue(userId, out ret);
            }
            finally
            {
                _usersLock.ExitReadLock();
            }
            DateTime lastModified;
            if (ret != null)
            {

                // No lock for reading, since only lastModified changed - an update of the single value.
                lock (ret)
                {
                    // Locked on the entry because CheckOneUserForChanges writes LastModified while
                    // holding the same lock.
                    lastModified = ret.LastModified;
                }
            }
            else
                return LastModifiedMinValue; // 'Not in cache' - immediately check for changes...

            return lastModified;
        }

        /// <summary>
        /// Function that will always find, or create, a user in cache and return it (not null).
        /// </summary>
        /// <param name="userId">UserId - guid</param>
        /// <returns>found or create user info - null will newer be returned</returns>
        public UserUpdateInfo FindOrCreateUserInfo(Guid userId)
        {
            // Begin with only need read lock (usually the guid is faster in cache)
            _usersLock.EnterUpgradeableReadLock();
            // The upgradeable lock is held by one thread at a time, so two callers can never both
            // add the same id.
            try
            {
                UserUpdateInfo ret;
                if (!_users.TryGetValue(userId, out ret))
                {
                    // Update needed - switch to write lock...
                    _usersLock.EnterWriteLock();
                    try
                    {
                        // A new entry starts at LastModifiedMinValue, so the first check always
                        // runs.
                        ret = new UserUpdateInfo(userId, LastModifiedMinValue);
                        // Save new entry to cache...
                        _users.Add(userId, ret);
                    }
                    finally
                    {
                        _usersLock.ExitWriteLock();
                    }
                }
                // Return entry...
                return ret;
            }
            finally
            {
                _usersLock.ExitUpgradeableReadLock();
            }
        }

        /// <summary>
        /// Replaces every entry. A duplicate Id in the input throws ArgumentException inside the
        /// write lock.
        /// </summary>
        public void Initialize(IEnumerable<UserUpdateInfo> userUpdateInfos)
        {
            _usersLock.EnterWriteLock();
            try
            {
                // Entry objects handed out before this call are no longer reachable through the
                // cache.
                _users.Clear();

                foreach (var i in userUpdateInfos)
                    _users.Add(i.Id, i);
            }
            finally
            {
                _usersLock.ExitWriteLock();
            }
        }
    }
}
