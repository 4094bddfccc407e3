/*
 * Groups three property collectors under the fixed keys State, Priority and EventMessage. Start
 * initializes every collector and Close closes every one of them. GetProperties returns the
 * property pairs of one collector, or of all three concatenated.
 */
using System.Collections.Generic;

namespace VideoOS.EventServer.Alarms.Domain.PropertyUpdate
{
    public class PropertyManager : IPropertyManager
    {
        private readonly Dictionary<string, IPropertyCollector> _collectors = new Dictionary<string, IPropertyCollector>();

        /// <summary>
        /// Dictionary.Add would throw on a duplicate key, but the three keys are distinct; null
        /// collectors are accepted here and would fail only later in Start.
        /// </summary>
        public PropertyManager(IPropertyCollector stateCollector, IPropertyCollector priorityCollector, IPropertyCollector eventMessageCollector)
        {
            _collectors.Add("State", stateCollector);
            _collectors.Add("Priority", priorityCollector);
            _collectors.Add("EventMessage", eventMessageCollector);
        }

        public void Start()
        {
            foreach (IPropertyCollector collector in _collectors.Values)
            {
                collector.Init();
            }
        }

        /// <summary>
        /// "all" returns the pairs of every collector concatenated in dictionary order. Otherwise
        /// the key must match exactly under the default string comparison, and an unknown key
        /// returns null rather than an empty array. Properties are read at call time, so each call
        /// reflects the collectors' current values.
        /// </summary>
        public KeyValuePair<string, string>[] GetProperties(string key)
        {
            if (key == "all")
            {
                List<KeyValuePair<string, string>> all = new List<KeyValuePair<string, string>>();
                foreach (IPropertyCollector collector in _collectors.Values)
                {
                    all.AddRange(collector.Properties);
                }

                return all.ToArray();
            }
            else
            {
                List<KeyValuePair<string, string>> properties = new List<KeyValuePair<string, string>>();
                if (_collectors.TryGetValue(key, out var collector))
                {
                    properties.AddRange(collector.Properties);
                    return properties.ToArray();
                }

                return null;
            }
        }

        public void Close()
        {
            foreach (IPropertyCollector collector in _collectors.Values)
            {
                collector.Close();
            }
        }
    }
}
