/*
 * Keeps per-device counts of alarms in each state, shared between threads under a reader-writer
 * lock. Start must run first: it loads the counts from the database, blocks and retries until the
 * load succeeds, and aborts startup if Close is called while it waits. After that, AlarmUpdate
 * adjusts the counts in memory from batches of state changes. Readers get a snapshot dictionary,
 * and GetUserStatistics passes that snapshot to a helper that prunes it for the given users
 * through the permission manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using VideoOS.Event.Server.DB;
using VideoOS.Event.Server.DB.AlarmDbHandlers;
using VideoOS.Event.Server.Security;
using VideoOS.Event.Server.UserValidation.Data;
using VideoOS.Event.Server.Utils;
using VideoOS.Event.Server.WebService.Alarm;

namespace VideoOS.Event.Server.Alarm
{
    using Loggers = VideoOS.Event.Server.Utils.Loggers;
    public class AlarmStatisticsCache : IDisposable
    {
        private Dictionary<Guid, StatisticsPerDevice> _statistics = new Dictionary<Guid, StatisticsPerDevice>();
        private ReaderWriterLockSlim _lock = new ReaderWriterLockSlim();
        private AlarmStatisticsHelper _alarmStatisticsHelper;
        private bool _run = true;
        private bool _disposed = false;

        public AlarmStatisticsCache(PermissionManager permissionManager)
        {
            _alarmStatisticsHelper = new AlarmStatisticsHelper(permissionManager);
        }
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    _lock.Dispose();
                }
                _disposed = true;
            }
        }
        /// <summary>
        /// Builds a new dictionary under the read lock, so callers can enumerate it without holding
        /// the lock while AlarmUpdate changes the live map.
        /// </summary>
        public Dictionary<Guid, StatisticsPerDevice> Statistics
        {
            get
            {
                _lock.EnterReadLock();
                try
                {
                    return _statistics.Values.ToDictionary(val => val.DeviceId);
                }
                finally
                {
                    _lock.ExitReadLock();
                }
            }
        }
        /// <summary>
        /// Loops until one database read succeeds and then replaces the whole map. Only the first
        /// failure is logged; later ones retry silently every 3 seconds. Close ends the loop by
        /// clearing _run.
        /// </summary>
        public void Start()
        {
            bool showError = true;

            while (_run)
            {
                try
                {
                    var statistics = AlarmStatisticsHandler.ReadFromAlarmTable();
                    _lock.EnterWriteLock();
                    try
                    {
                        _statistics.Clear();
                        foreach (var stat in statistics)
                        {
                            _statistics[stat.DeviceId] = stat;
                        }
                    }
                    finally
                    {
                        _lock.ExitWriteLock();
                    }
                    break;
                }
                catch (AlarmServiceFaultException e)
                {
                    if (showError)
                    {
                        string message = e.Message;
                        if (e.InnerException != null)
                            message += Environment.NewLine + e.InnerException;
                        Loggers.Log.Error("AlarmStatisticsCache", "Reading alarm statistics from database failed. The event server will not run until success. Retrying... Exception: " + message);
                    }

                    showError = false;
                }

                Thread.Sleep(3000);
            }

            // In case of shutdown throw an exception to avoid continuing the startup sequence.
            if (_run == false)
            {
                throw new AlarmServiceFaultException("Alarm statistics cache, startup sequence aborted", AlarmFaultType.Unknown);
            }
        }
        public void Close()
        {
            _run = false;
        }
        /// <summary>
        /// Applies each change under one write lock. If the device is known, every entry matching
        /// the new state gains 1 and every entry matching the old state loses 1. For example,
        /// counts {1:5, 2:3} with old 1 and new 2 become {1:4, 2:4}. Entries are changed in place,
        /// so the copied list is written back only when a new state entry has to be added.
        /// </summary>
        public void AlarmUpdate(IEnumerable<AlarmStatisticUpdate> alarmUpdates)
        {
            if (alarmUpdates == null)
                return;

            _lock.EnterWriteLock();
            try
            {
                foreach (var alarmUpdate in alarmUpdates)
                {
                    StatisticsPerDevice statsPerDevice;
                    if (_statistics.TryGetValue(alarmUpdate.ObjectId, out statsPerDevice))
                    {
                        var stats = statsPerDevice.Statistics.ToList();
                        var stateExists = false;
                        foreach (var stat in stats)
                        {
                            if (alarmUpdate.NewState == stat.Number)
                            {
                                stat.Value += 1;
                                stateExists = true;
                            }
                            if (alarmUpdate.OldState == stat.Number)
                            {
                                stat.Value -= 1;
                            }
                        }
                        // A new state of -1 adds no entry. The device therefore only loses its
                        // old-state count.
                        if (stateExists == false && alarmUpdate.NewState != -1)
                        {
                            stats.Add(new Statistic(alarmUpdate.NewState, StatisticType.State, 1));
                            statsPerDevice.Statistics = stats;
                        }
                    }
                    else
                    {
                        // An unknown device is added only when there is a real new state. Its old
                        // state is ignored because no counts exist for it yet.
                        if (alarmUpdate.NewState != -1)
                        {
                            var list = new List<Statistic>();
                            list.Add(new Statistic(alarmUpdate.NewState, StatisticType.State, 1));
                            _statistics.Add(alarmUpdate.ObjectId, new StatisticsPerDevice(alarmUpdate.ObjectId, list));
                        }
                    }
                }
            }
            finally
            {
                _lock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Works on the snapshot from Statistics, so the pruning runs outside the lock.
        /// </summary>
        public IEnumerable<Statistic> GetUserStatistics(UserId[] userIds)
        {
            return _alarmStatisticsHelper.PruneStatistics(Statistics, userIds);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
