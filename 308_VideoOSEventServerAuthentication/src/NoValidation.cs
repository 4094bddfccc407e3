/*
 * Accepts any user passed to Validate without checking it, and remembers each one by SID for five
 * minutes after its last validation. The first validation of a SID adds a cache entry and fires
 * the user-validated event. Later validations copy the new details into the cached object and push
 * its timeout forward. Once Start has created the one-minute timer, each tick removes expired
 * entries and fires the user-removed event for each. Close stops that timer, and one lock guards
 * the dictionary against the timer thread.
 */
using System;
using System.Collections.Generic;
using System.Timers;
using VideoOS.EventServer.Authentication.Data;

namespace VideoOS.EventServer.Authentication
{
    public class NoValidation : UserValidation
    {
        private Dictionary<string, ExperationUserID> _cache;
        private Timer _cacheCleanupTimer;
        private object _cacheLock = new object();
        /// <summary>
        /// Five minutes in ms. Because the sweep runs once a minute, an entry last validated at
        /// time t is dropped at the first tick after t+5 min, so it can live almost six minutes.
        /// </summary>
        private int USERID_TIMEOUT = 5 * 60 * 1000;
        private int CLEANUP_TIMER_INTERVAL = 1 * 60 * 1000;

        public NoValidation()
        {
            _cache = new Dictionary<string, ExperationUserID>();
        }

        /// <summary>
        /// Runs on a timer thread. Expired entries are gathered first and removed afterwards,
        /// because removing from a dictionary while enumerating it throws.
        /// </summary>
        void CleanupTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            List<UserId> removeList;
            lock (_cacheLock)
            {
                removeList = new List<UserId>();
                foreach (ExperationUserID euid in _cache.Values)
                {
                    if (euid.Timeout.CompareTo(DateTime.UtcNow) < 0)
                    {
                        removeList.Add(euid.UserID);
                    }
                }

                foreach (UserId userId in removeList)
                {
                    _cache.Remove(userId.Sid);
                    FireUserRemovedEvent(userId);
                }
            }
        }

        #region UserValidation implementation

        public virtual void Validate(UserId userID)
        {
            lock (_cacheLock)
            {
                ExperationUserID euid;
                // A SID that is already cached is updated in place, so every holder of the cached
                // UserId sees the new fields. Its Sid is not copied because it is the key, and no
                // event fires.
                if( _cache.TryGetValue(userID.Sid, out euid) )
                {
                    euid.UserID.Name = userID.Name;
                    euid.UserID.Location = userID.Location;
                    euid.UserID.Deleted = userID.Deleted;
                    euid.UserID.Description = userID.Description;
                    euid.UserID.DisplayName = userID.DisplayName;
                    euid.UserID.DistinguishedName = userID.DistinguishedName;
                    euid.UserID.MemberOf = userID.MemberOf;
                    euid.UserID.Members = userID.Members;
                    euid.UserID.Type = userID.Type;
                    euid.Timeout = DateTime.UtcNow.AddMilliseconds(USERID_TIMEOUT);
                }
                else
                {
                    _cache.Add(userID.Sid, new ExperationUserID(userID, DateTime.UtcNow.AddMilliseconds(USERID_TIMEOUT)));
                    // The validated event fires only for a SID that is not yet cached.
                    FireUserSuccesfullyValidatedEvent(userID);
                }
            }
        }

        #endregion

        #region AbstractUserValidationBase implementatoin

        /// <summary>
        /// Entries never expire until this is called. Calling Close stops the sweep.
        /// </summary>
        public override void Start()
        {
            _cacheCleanupTimer = new Timer(CLEANUP_TIMER_INTERVAL);
            _cacheCleanupTimer.Elapsed += new ElapsedEventHandler(CleanupTimer_Elapsed);
            _cacheCleanupTimer.Start();
        }

        public override void Close()
        {
            if (_cacheCleanupTimer != null)
            {
                _cacheCleanupTimer.Stop();
                _cacheCleanupTimer.Elapsed -= new ElapsedEventHandler(CleanupTimer_Elapsed);
                _cacheCleanupTimer.Dispose();
            }
        }

        #endregion
    }

    public class ExperationUserID
    {
        public UserId UserID { get; set; }
        public DateTime Timeout { get; set; }

        public ExperationUserID(UserId userID, DateTime timeout)
        {
            UserID = userID;
            Timeout = timeout;
        }
    }
}
