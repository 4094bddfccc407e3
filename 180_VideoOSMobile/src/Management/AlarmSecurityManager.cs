/*
 * Keeps one shared instance that fetches the user list from an alarm security client for a server
 * and caches it. Initialize and GetAllUsersRefreshed rebuild the client from the FQID's ServerId
 * and then reload the cache on a background task, waiting for it at most five seconds.
 * GetAllUsersCached returns whatever the last load stored. GetUsersPermittedByObject goes to the
 * client kept from the most recent refresh, so a refresh with a usable FQID must come first.
 * Failures are logged rather than thrown.
 */
using System;
using System.Threading.Tasks;
using VideoOS.EventServer.Communication.AlarmSecurity;
using VideoOS.Management.Common;
using VideoOS.Mobile.Portable.Log;
using VideoOS.Platform;

namespace VideoOS.Mobile.Management
{
    using Log = VideoOS.Mobile.Portable.Log.Log;

    public class AlarmSecurityManager
    {
        /// <summary>
        /// The static Initialize and GetAllUsersRefreshed work on this instance.
        /// </summary>
        public static readonly AlarmSecurityManager Instance = new AlarmSecurityManager();
        private AlarmSecurityClient _alarmSecurityClient;
        /// <summary>
        /// This is null until a load succeeds. A task that runs past the timeout still writes this
        /// field when it finishes.
        /// </summary>
        private Identity[] _allUsersCached;
        /// <summary>
        /// This is the upper bound for the wait on the background user fetch.
        /// </summary>
        private TimeSpan _timeout = TimeSpan.FromMilliseconds(5000);

        public AlarmSecurityManager()
        {
        }

        public static void Initialize(FQID fqid)
        {
            Instance.InitializeFromServerFqid(fqid);
        }

        public Identity[] GetAllUsersCached()
        {
            return _allUsersCached;
        }

        /// <summary>
        /// The refresh runs through the shared Instance. After a missing server id, a failure or a
        /// timeout, the earlier cache (or null) is returned.
        /// </summary>
        public Identity[] GetAllUsersRefreshed(FQID fqid)
        {
            Instance.InitializeFromServerFqid(fqid);
            return _allUsersCached;
        }

        public Identity[] GetUsersPermittedByObject(string objectId)
        {
            return _alarmSecurityClient.GetUsersPermittedByObject(objectId);
        }

        /// <summary>
        /// Only a non-null FQID with a ServerId triggers a refresh. Anything else leaves the client
        /// and the cache unchanged. Exceptions from creating the client are logged here with their
        /// message only.
        /// </summary>
        private void InitializeFromServerFqid(FQID fqid)
        {
            try
            {
                if (fqid != null && fqid.ServerId is object)
                {
                    TryRefreshUsers(fqid);
                }
            }
            catch (Exception e)
            {
                Log.Error("AlarmSecurityManager.InitializeFromServerFqid", e.Message);
            }
        }

        private void TryRefreshUsers(FQID fqid)
        {
            var clientManager = new AlarmSecurityClientManager();

            // The field is replaced even when the result is null, so the previous client is
            // dropped.
            _alarmSecurityClient = clientManager.GetAlarmSecurityClient(fqid.ServerId);

            if (_alarmSecurityClient != null)
            {
                var task = Task.Run(() =>
                {
                    try
                    {
                        _allUsersCached = _alarmSecurityClient.GetAllUsers();
                    }
                    catch (Exception ex)
                    {
                        Log.Exception(ex);
                    }
                });

                // Wait returns false after 5000 ms but does not cancel the task; it keeps running
                // in the background.
                if (task.Wait(_timeout))
                {
                    Log.Info("AlarmSecurityManager.TryRefreshUsers", "All users list updated.");
                }
                else
                {
                    Log.Info("AlarmSecurityManager.TryRefreshUsers", "Timeout on getting all users from the alarm security client.");
                }
            }
        }
    }
}
