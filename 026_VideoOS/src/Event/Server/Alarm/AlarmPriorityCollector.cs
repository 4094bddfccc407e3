/*
 * Supplies priority name and number pairs, merging values read from the alarm database with the
 * priorities configured in AlarmDataSettingsManager. Each read of Properties first adds the
 * database values to two sets under a write lock, then builds the result under a read lock. The
 * sets only grow, so a value once read stays for the object's lifetime.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using VideoOS.Event.Server.DB.AlarmDbHandlers;

namespace VideoOS.Event.Server.Alarm
{
    [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
    public class AlarmPriorityCollector : IPropertyCollector, IDisposable
    {
        private bool _disposed;
        private AlarmDataSettingsManager _alarmDataSettingsManager;
        private HashSet<string> _nameValues = new HashSet<string>();
        private HashSet<int> _intValues = new HashSet<int>();
        /// <summary>
        /// NoRecursion fits because GetPropertiesFromDB releases the write lock before Properties
        /// takes the read lock, so no thread holds both at once.
        /// </summary>
        private System.Threading.ReaderWriterLockSlim _lock = new System.Threading.ReaderWriterLockSlim(System.Threading.LockRecursionPolicy.NoRecursion);

        public AlarmPriorityCollector(AlarmDataSettingsManager alarmDataSettingsManager)
        {
            _alarmDataSettingsManager = alarmDataSettingsManager;
        }

        public KeyValuePair<string, string>[] Properties
        {
            get
            {
                // Runs on every read, so each call queries the database before building the list.
                GetPropertiesFromDB();

                List<KeyValuePair<string, string>> collection = new List<KeyValuePair<string, string>>();
                _lock.EnterReadLock();
                try
                {
                    // Set entries come first, then one name and one number for each configured
                    // priority. Configured values are not checked against the sets, so a priority
                    // High with Number 1 that is also in the database appears twice under each
                    // key.
                    foreach (string name in _nameValues)
                        collection.Add(new KeyValuePair<string, string>("PriorityName", name));
                    foreach (int intValue in _intValues)
                        collection.Add(new KeyValuePair<string, string>("PriorityInt", intValue.ToString(CultureInfo.InvariantCulture)));

                    foreach (var priority in _alarmDataSettingsManager.Priorities)
                    {
                        collection.Add(new KeyValuePair<string, string>("PriorityName", priority.Name));
                        collection.Add(new KeyValuePair<string, string>("PriorityInt", priority.Number.ToString(CultureInfo.InvariantCulture)));
                    }
                }
                finally
                {
                    _lock.ExitReadLock();
                }

                return collection.ToArray();
            }
        }

        private void GetPropertiesFromDB()
        {
            // The database query runs outside the lock, and only the merge into the sets is
            // locked. HashSet.Add ignores values already present.
            var priorities = AlarmPropertiesHandler.Priorities();
            _lock.EnterWriteLock();
            try
            {
                foreach (var priority in priorities)
                {
                    _intValues.Add(priority.Item1);
                    _nameValues.Add(priority.Item2);
                }
            }
            finally
            {
                _lock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Called by a service to Shut down
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// After disposal the lock is disposed, so a later Properties read throws
        /// ObjectDisposedException. A second call does nothing because of _disposed.
        /// </summary>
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

        public void Init()
        {
        }

        /// <summary>
        /// Same as Dispose; Init has nothing to prepare.
        /// </summary>
        public void Close()
        {
            Dispose();
        }
    }
}
