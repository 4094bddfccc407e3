/*
 * Reports every alarm priority known to the alarm client as name and value property pairs. Each
 * read of Properties first pulls priority tuples from the database into two sets under a write
 * lock. Then, under a read lock, it emits one PriorityName entry per stored name and one
 * PriorityInt entry per stored number, plus a name and number pair for each priority held by the
 * settings manager. The sets are only ever added to, so a priority seen once in the database keeps
 * being reported on later reads. Close disposes the lock, so the collector must not be read after
 * Close.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using VideoOS.EventServer.Alarms.Domain.Configuration;
using VideoOS.EventServer.Alarms.Domain.PropertyUpdate;
using VideoOS.EventServer.Alarms.Infrastructure.Repository;

namespace VideoOS.EventServer.Alarms.Infrastructure.PropertyUpdate
{
    public class AlarmPriorityCollector : IPropertyCollector, IDisposable
    {
        private bool _disposed;
        private AlarmDataSettingsManager _alarmDataSettingsManager;
        /// <summary>
        /// Names and numbers are kept in separate sets, so the output does not show which database
        /// name goes with which number. The HashSets drop repeats across refreshes.
        /// </summary>
        private HashSet<string> _nameValues = new HashSet<string>();
        private HashSet<int> _intValues = new HashSet<int>();

        private ReaderWriterLockSlim _lock = new ReaderWriterLockSlim(LockRecursionPolicy.NoRecursion);

        public AlarmPriorityCollector(AlarmDataSettingsManager alarmDataSettingsManager)
        {
            _alarmDataSettingsManager = alarmDataSettingsManager;
        }

        public KeyValuePair<string, string>[] Properties
        {
            get
            {
                // This runs before the read lock is taken because the refresh needs the write
                // lock. The lock is NoRecursion, so entering the write lock while holding the read
                // lock would throw.
                GetPropertiesFromDB();

                // Define all priorities in alarm client
                List<KeyValuePair<string, string>> keyValuePairs = new List<KeyValuePair<string, string>>();
                _lock.EnterReadLock();
                try
                {
                    foreach (var value in _nameValues)
                    {
                        keyValuePairs.Add(new KeyValuePair<string, string>("PriorityName", value));
                    }
                    foreach (var value in _intValues)
                    {
                        keyValuePairs.Add(new KeyValuePair<string, string>("PriorityInt", value.ToString(CultureInfo.InvariantCulture)));
                    }
                    // Settings-manager priorities are not checked against the sets. A priority
                    // named High that is both here and in the database therefore yields two
                    // PriorityName entries.
                    foreach (var value in _alarmDataSettingsManager.Priorities)
                    {
                        keyValuePairs.Add(new KeyValuePair<string, string>("PriorityName", value.Name));
                        keyValuePairs.Add(new KeyValuePair<string, string>("PriorityInt", value.Number.ToString(CultureInfo.InvariantCulture)));
                    }
                }
                finally
                {
                    _lock.ExitReadLock();
                }

                return keyValuePairs.ToArray();
            }
        }

        private void GetPropertiesFromDB()
        {
            // Get priorities from DB
            var dbPriorities = AlarmPropertiesHandler.Priorities();

            // Collect all properties
            _lock.EnterWriteLock();
            try
            {
                foreach (var priorityTuple in dbPriorities)
                {
                    _intValues.Add(priorityTuple.Item1);
                    _nameValues.Add(priorityTuple.Item2);
                }
            }
            finally
            {
                _lock.ExitWriteLock();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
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
        public void Init() { }
        public void Close() { Dispose(); }
    }
}
