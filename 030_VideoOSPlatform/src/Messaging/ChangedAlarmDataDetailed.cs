/*
 * Keeps alarm change details in one case-insensitive dictionary instead of separate fields. Each
 * named property stores its value under its own member name, which CallerMemberName supplies.
 * GetProperty and SetProperty store extra values under a "p:" prefix so they cannot collide with
 * the named ones. Updates is an ordinary auto-property outside the dictionary.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;

namespace VideoOS.Platform.Messaging
{
    /// <summary>
    /// Identifies alarm state changes (and more).
    /// </summary>
    [Serializable]
    public class ChangedAlarmDataDetailed : ChangedAlarmData
    {
        /// <summary>
        /// OrdinalIgnoreCase makes keys such as "p:state" and "p:State" the same entry.
        /// </summary>
        private Dictionary<string, object> _properties { get; } = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Is the state changed.
        /// </summary>
        public bool StateChanged
        {
            get => GetProperyCore<bool>();
            set => SetPropertyCore(value);
        }

        /// <summary>
        /// State of the alarm.
        /// </summary>
        public int State
        {
            get => GetProperyCore<int>();
            set => SetPropertyCore(value);
        }
        /// <summary>
        /// The assigned operator.
        /// </summary>
        public string Operator
        {
            get => GetProperyCore<string>();
            set => SetPropertyCore(value);
        }
        /// <summary>
        /// Timestamp of the event.
        /// </summary>
        public DateTime Timestamp
        {
            get => GetProperyCore<DateTime>();
            set => SetPropertyCore(value);
        }
        /// <summary>
        /// All field changes.
        /// </summary>
        public Collection<KeyValuePair<string, string>> Updates { get; set; }

        /// <summary>
        /// GetProperty&lt;int&gt;("State") reads the key "p:State", not the value behind the State
        /// property.
        /// </summary>
        public T GetProperty<T>(string propertyName) => GetProperyCore<T>("p:" + propertyName);

        public void SetProperty<T>(string propertyName, T value) => SetPropertyCore(value, "p:" + propertyName);

        private T GetProperyCore<T>([CallerMemberName] string propertyName = null)
        {
            // A missing key, a stored null, or a value of another type all yield default(T). For
            // example, an unset State reads 0, and a boxed int read as long also gives 0.
            return _properties.TryGetValue(propertyName, out var result) && result is T ? (T)result : default;
        }

        private void SetPropertyCore<T>(T value, [CallerMemberName] string propertyName = null)
        {
            // The indexer overwrites any existing entry, so the last value set wins.
            _properties[propertyName] = value;
        }
    }
}
