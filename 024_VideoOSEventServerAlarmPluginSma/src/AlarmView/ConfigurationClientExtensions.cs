using System.Collections.Generic;
using System.Linq;
using VideoOS.EventServer.Communication.Configuration;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmView
{
    internal static class ConfigurationClientExtensions
    {
        /// <summary>
        /// The alarm properties that the filter drop-downs offer, from the server's alarm data settings: each
        /// state's number and name (StateInt, StateName) and each priority's (PriorityInt, PriorityName).
        /// "all" gives all of them, any other name the properties of that key.
        /// </summary>
        public static KeyValuePair<string, string>[] GetAlarmProperties(this ConfigurationClient client, string propertyName)
        {
            AlarmDataSettings settings = client.GetAlarmDataSettings();
            var properties = new List<KeyValuePair<string, string>>();
            foreach (AlarmState state in settings?.States ?? new AlarmState[0])
            {
                properties.Add(new KeyValuePair<string, string>("StateInt", state.Number.ToString()));
                properties.Add(new KeyValuePair<string, string>("StateName", state.Name));
            }
            foreach (AlarmPriority priority in settings?.Priorities ?? new AlarmPriority[0])
            {
                properties.Add(new KeyValuePair<string, string>("PriorityInt", priority.Number.ToString()));
                properties.Add(new KeyValuePair<string, string>("PriorityName", priority.Name));
            }
            return properties.Where(p => propertyName == "all" || p.Key == propertyName).ToArray();
        }
    }
}
