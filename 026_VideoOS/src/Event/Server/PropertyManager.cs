/*
 * Groups three property collectors under the fixed names "State", "Priority" and "EventMessage"
 * and serves their key/value properties on request. Start and Close pass straight through to each
 * collector's Init and Close. GetProperties either merges the properties of all collectors or
 * returns those of one named collector.
 */
using System.Collections.Generic;
using VideoOS.Event.Server.Alarm;
using VideoOS.Event.Server.Event;


namespace VideoOS.Event.Server
{
    public class PropertyManager : IPropertyManager
    {
        private Dictionary<string, IPropertyCollector> _collectors = new Dictionary<string, IPropertyCollector>();

        public PropertyManager(AlarmStateCollector stateCollector, AlarmPriorityCollector priorityCollector, EventMessageCollector eventMessageCollector)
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
        /// The key "all" merges the properties of every collector. Any other key picks one
        /// collector by exact, case-sensitive name.
        /// </summary>
        public KeyValuePair<string, string>[] GetProperties(string key)
        {
            if (key == "all")
            {
                List<KeyValuePair<string, string>> list = new List<KeyValuePair<string, string>>();
                foreach (IPropertyCollector collector in _collectors.Values)
                {
                    list.AddRange(collector.Properties);
                }
                return list.ToArray();
            }
            List<KeyValuePair<string, string>> propList = new List<KeyValuePair<string, string>>();
            IPropertyCollector propertyCollector;
            if (_collectors.TryGetValue(key, out propertyCollector))
            {
                propList.AddRange(propertyCollector.Properties);
                return propList.ToArray();
            }
            // An unknown key yields null, while a known collector with no properties yields an
            // empty array, so callers must tell these two cases apart.
            return null;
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
