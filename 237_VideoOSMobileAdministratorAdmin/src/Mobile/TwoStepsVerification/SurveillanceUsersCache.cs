/*
 * Keeps a process-wide list of surveillance system users, each tagged with a TSVUserType. The list
 * is loaded through a helper when the single instance is built and again on each UpdateUsers call.
 * Each reload fetches the system users and keeps the type of any cached user with the same Sid,
 * computing it only for new users. It then swaps in the new list and raises UsersLoaded. Readers
 * get a copy of the list taken under the lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Mobile.Management;
using VideoOS.Mobile.Utilities;
using VideoOS.Platform;

namespace VideoOS.Mobile.Administrator.Admin.Mobile.TwoStepsVerification
{
    public class SurveillanceUsersCache
    {
        public static SurveillanceUsersCache Instance = new SurveillanceUsersCache();
        private IReadOnlyList<SurveillanceUser> _users = new List<SurveillanceUser>();
        private readonly object _lockObject = new object();
        /// <summary>
        /// Read once from the platform configuration at construction; used only to compute the type
        /// of users not yet cached.
        /// </summary>
        private readonly string _hostName;
        private readonly LongTaskHelper _longTask;

        public event EventHandler UsersLoaded;

        private SurveillanceUsersCache()
        {
            _hostName = VideoOS.Platform.Configuration.Instance.ServerFQID.ServerId.ServerHostname;
            _longTask = new LongTaskHelper(UpdateUsersAction);
            _longTask.Execute();
        }

        public IReadOnlyList<SurveillanceUser> CachedUsers
        {
            // Returns a new List each time, so a caller can enumerate it while a reload replaces
            // the cached list.
            get
            {
                List<SurveillanceUser> copy;
                lock (_lockObject)
                    copy = new List<SurveillanceUser>(_users);

                return copy;
            }
            set
            {
                lock (_lockObject)
                    _users = value;
                _users = value;
            }
        }

        public void UpdateUsers()
        {
            _longTask.Execute();
        }

        private void UpdateUsersAction()
        {
            List<SurveillanceUser> users = SurveillanceUsers.GetSystemUsers(true);
            var existingUsers = CachedUsers;
            foreach (var user in users)
            {
                // If the cache holds Sid S with type X and the reload returns S again, S keeps X
                // without a new lookup; a Sid not in the cache gets GetTsvUserType.
                var existingUser = existingUsers.FirstOrDefault(x => x.Sid == user.Sid);
                user.TSVUserType = existingUser != null
                                       ? existingUser.TSVUserType
                                       : SurveillanceUsers.GetTsvUserType(user, _hostName);
            }

            CachedUsers = users;
            OnConfigurationChanged();
        }

        protected virtual void OnConfigurationChanged()
        {
            // The handler is copied to a local so the null check and the call see the same
            // delegate.
            var handler = UsersLoaded;
            if (handler != null) 
                handler(this, EventArgs.Empty);
        }
    }
}
