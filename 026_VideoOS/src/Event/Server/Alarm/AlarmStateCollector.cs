/*
 * Supplies alarm state name and number pairs, merging state values read from the alarm database
 * with the states configured in AlarmDataSettingsManager. Each read of Properties first merges
 * database values into two growing sets under the writer lock, then builds the result under the
 * reader lock.
 */
using System.Collections.Generic;
using System.Globalization;
using VideoOS.Event.Server.DB.AlarmDbHandlers;

namespace VideoOS.Event.Server.Alarm
{
    public class AlarmStateCollector : IPropertyCollector
    {
        private AlarmDataSettingsManager _alarmDataSettingsManager;
        private HashSet<string> _nameValues = new HashSet<string>();
        private HashSet<int> _intValues = new HashSet<int>();
        /// <summary>
        /// The writer lock in GetPropertiesFromDB is released before the reader lock is taken, so
        /// the two are never held together.
        /// </summary>
        private System.Threading.ReaderWriterLock _lock = new System.Threading.ReaderWriterLock();

        public AlarmStateCollector(AlarmDataSettingsManager alarmDataSettingsManager)
        {
            _alarmDataSettingsManager = alarmDataSettingsManager;
        }

        public KeyValuePair<string, string>[] Properties
        {
            get
            {
                GetPropertiesFromDB();

                List<KeyValuePair<string, string>> collection = new List<KeyValuePair<string, string>>();
                // A timeout of -1 waits without limit for the reader lock.
                _lock.AcquireReaderLock(-1);
                try
                {
                    // Database values from the sets come first under StateName and StateInt, then
                    // each configured state; a state present in both sources appears twice.
                    foreach (string name in _nameValues)
                        collection.Add(new KeyValuePair<string, string>("StateName", name));
                    foreach (int intValue in _intValues)
                        collection.Add(new KeyValuePair<string, string>("StateInt", intValue.ToString(CultureInfo.InvariantCulture)));

                    foreach (var state in _alarmDataSettingsManager.States)
                    {
                        collection.Add(new KeyValuePair<string, string>("StateName", state.Name));
                        collection.Add(new KeyValuePair<string, string>("StateInt", state.Number.ToString(CultureInfo.InvariantCulture)));
                    }
                }
                finally
                {
                    _lock.ReleaseReaderLock();
                }

                return collection.ToArray();
            }
        }

        private void GetPropertiesFromDB()
        {
            // Queried outside the lock. The writer lock covers only the merge, and the sets only
            // grow.
            var states = AlarmPropertiesHandler.States();

            _lock.AcquireWriterLock(-1);
            try
            {
                foreach (var state in states)
                {
                    _intValues.Add(state.Item1);
                    _nameValues.Add(state.Item2);
                }
            }
            finally
            {
                _lock.ReleaseWriterLock();
            }
        }

        public void Init()
        {
        }

        /// <summary>
        /// Nothing is released here: ReaderWriterLock has no Dispose, so Close and Init are empty.
        /// </summary>
        public void Close()
        {
        }
    }
}
