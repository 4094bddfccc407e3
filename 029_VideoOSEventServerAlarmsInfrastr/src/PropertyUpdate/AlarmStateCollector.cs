/*
 * Reports every alarm state known to the alarm client as StateName and StateInt property pairs.
 * Each read of Properties refreshes two sets from the database state tuples under a writer lock.
 * It then lists the sets and the settings manager's states under a reader lock. Values are only
 * added to the sets, so a state seen once stays listed. Init and Close do nothing.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using VideoOS.EventServer.Alarms.Domain.Configuration;
using VideoOS.EventServer.Alarms.Domain.PropertyUpdate;
using VideoOS.EventServer.Alarms.Infrastructure.Repository;

namespace VideoOS.EventServer.Alarms.Infrastructure.PropertyUpdate
{
    public class AlarmStateCollector : IPropertyCollector
    {
        private AlarmDataSettingsManager _alarmDataSettingsManager;
        private HashSet<string> _nameValues = new HashSet<string>();
        private HashSet<int> _intValues = new HashSet<int>();

        /// <summary>
        /// Every acquire call on this lock passes a timeout of -1, so it waits indefinitely instead
        /// of timing out.
        /// </summary>
        private ReaderWriterLock _lock = new ReaderWriterLock();

        public AlarmStateCollector(AlarmDataSettingsManager alarmDataSettingsManager)
        {
            _alarmDataSettingsManager = alarmDataSettingsManager;
        }

        public KeyValuePair<string, string>[] Properties
        {
            get
            {
                // The refresh takes the writer lock itself, so it has to finish before the reader
                // lock is acquired below.
                GetPropertiesFromDB();

                // Define all states in alarm client
                List<KeyValuePair<string, string>> keyValuePairs = new List<KeyValuePair<string, string>>();
                _lock.AcquireReaderLock(-1);
                try
                {
                    foreach (var value in _nameValues)
                    {
                        keyValuePairs.Add(new KeyValuePair<string, string>("StateName", value));
                    }
                    foreach (var value in _intValues)
                    {
                        keyValuePairs.Add(new KeyValuePair<string, string>("StateInt", value.ToString(CultureInfo.InvariantCulture)));
                    }
                    // States from the settings manager are appended without deduplication against
                    // the database values, so the same name or number can appear twice.
                    foreach (var value in _alarmDataSettingsManager.States)
                    {
                        keyValuePairs.Add(new KeyValuePair<string, string>("StateName", value.Name));
                        keyValuePairs.Add(new KeyValuePair<string, string>("StateInt", value.Number.ToString(CultureInfo.InvariantCulture)));
                    }
                }
                finally
                {
                    _lock.ReleaseReaderLock();
                }

                return keyValuePairs.ToArray();
            }
        }

        private void GetPropertiesFromDB()
        {
            // Get states from DB
            var dbStates = AlarmPropertiesHandler.States();

            // Collect all properties
            _lock.AcquireWriterLock(-1);
            try
            {
                foreach (var stateTuple in dbStates)
                {
                    _intValues.Add(stateTuple.Item1);
                    _nameValues.Add(stateTuple.Item2);
                }
            }
            finally
            {
                _lock.ReleaseWriterLock();
            }
        }

        public void Init() { }
        public void Close() { }
    }
}
