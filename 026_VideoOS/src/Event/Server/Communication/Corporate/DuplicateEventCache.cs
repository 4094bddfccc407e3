/*
 * Tells whether an event was already seen recently by keeping, for each (source id, event id)
 * pair, the set of event times reported for it. Contains either records a new time and returns
 * false, or returns true for a repeat. A timer started by Start runs every five minutes, drops
 * times older than five minutes and removes pairs left with none. A reader-writer lock guards the
 * dictionary between callers of Contains and the timer thread.
 */
extern alias Integration;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Timers;
using VideoOS.Event.Server.Utils;
using Integration::VideoOS.Event.Server.Utils;
using VideoOS.EventServer.Common.Cache;

namespace VideoOS.Event.Server.Communication.Corporate
{
    public class DuplicateEventCache : IDuplicateEventCache
    {
        /// <summary>
        /// This value is both the cleanup interval and the age limit, so because cleanup is
        /// periodic a time can stay cached up to about twice this long.
        /// </summary>
        private static TimeSpan _expireTime = new TimeSpan(0, 5, 0);

        private Dictionary<Tuple<Guid, Guid>, HashSet<DateTime>> _cache = new Dictionary<Tuple<Guid, Guid>, HashSet<DateTime>>();
        private ReaderWriterLockSlim _cacheLock = new ReaderWriterLockSlim(LockRecursionPolicy.NoRecursion);
        /// <summary>
        /// Elapsed fires on a thread pool thread, so cleanup takes the write lock just as Contains
        /// does.
        /// </summary>
        private System.Timers.Timer _cleanUpTimer = new System.Timers.Timer();

        /// <summary>
        /// Without this call, entries are never removed.
        /// </summary>
        public void Start()
        {
            _cleanUpTimer.Elapsed += _cleanUpTimer_Elapsed;
            _cleanUpTimer.Interval = _expireTime.TotalMilliseconds;
            _cleanUpTimer.Enabled = true;
        }

        /// <summary>
        /// Check if an event already occured. Caches the event meanwhile (for the duration defined by ExpireTime)
        /// This check does not check sourcetype. SourceId is a GUID and is supposed to be unique.
        /// </summary>
        /// <param name="eventStatus">Event status to check for duplication.</param>
        /// <returns>Wheter event has occured already within the period. </returns>
        public bool Contains(IEventStatus eventStatus)
        {
            if (eventStatus == null) throw new ArgumentNullException("eventStatus");

            // An event counts as a duplicate only if source id, event id and time are all equal;
            // the same pair with a new time is recorded as new.
            var key = new Tuple<Guid, Guid>(eventStatus.SourceId, eventStatus.EventId);

            // The upgradeable read lock answers a repeat without taking the write lock and keeps
            // the right to upgrade; only one thread can hold it at a time.
            _cacheLock.EnterUpgradeableReadLock();
            try
            {
                // Peek
                if (Check(eventStatus))
                {
                    return true;
                }

                _cacheLock.EnterWriteLock();
                try
                {
                    if (!Check(eventStatus))
                    { 
                        HashSet<DateTime> set;
                        if (_cache.TryGetValue(key, out set))
                        {
                            set.Add(eventStatus.Time);
                        }
                        else
                        {
                            var newEvent = new HashSet<DateTime> { eventStatus.Time };
                            _cache.Add(key, newEvent);
                        }


                    }
                    else
                    {
                        return true;
                    }
                }
                finally
                {
                    _cacheLock.ExitWriteLock();
                }
            }
            finally
            {
                _cacheLock.ExitUpgradeableReadLock();
            }
            return false;
        }

        public void Close()
        {
            _cleanUpTimer.Elapsed -= _cleanUpTimer_Elapsed;
            _cleanUpTimer.Close();
        }

        private void _cleanUpTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            _cacheLock.EnterWriteLock();
            try
            {
                var deletedList = new List<Tuple<Guid, Guid>>();
                foreach (KeyValuePair<Tuple<Guid, Guid>, HashSet<DateTime>> keyValuePair in _cache)
                {
                    var timeSet = keyValuePair.Value;
                    timeSet.RemoveWhere(Expired);
                    if (timeSet.Count == 0)
                    {
                        deletedList.Add(keyValuePair.Key);
                    }
                }
                // Keys are removed after the loop because removing from a Dictionary while
                // enumerating it throws.
                foreach (Tuple<Guid, Guid> listKey in deletedList)
                {
                    _cache.Remove(listKey);
                }
            }
            finally
            {
                _cacheLock.ExitWriteLock();
            }
        }

        private static bool Expired(DateTime time)
        {
            // Times are compared with local DateTime.Now; for example, a cleanup at 12:10 has a
            // cutoff of 12:05, so 12:04:59 is removed and 12:05:30 is kept.
            return time < DateTime.Now.Subtract(_expireTime);
        }

        /// <summary>
        /// Called only while a lock is held and takes none itself, which matters because the lock
        /// does not allow recursion.
        /// </summary>
        private bool Check(IEventStatus eventStatus)
        {
            var key = new Tuple<Guid, Guid>(eventStatus.SourceId, eventStatus.EventId);

            HashSet<DateTime> set;
            if (_cache.TryGetValue(key, out set) && set.Contains(eventStatus.Time))
            {
                return true;
            }
            return false;
        }
    }
}
