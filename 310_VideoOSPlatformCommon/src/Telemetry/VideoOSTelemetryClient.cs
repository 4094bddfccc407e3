/*
 * Forwards every telemetry call to an ITelemetryManager after adding an environmentID property set
 * to the environment string given at construction. Each Track method sends the caller's
 * properties, or a new dictionary when there are none, through AddEnvironmentToProperties. It then
 * calls the manager's matching method, passing null for values that overload does not take. Flush
 * goes straight through, and FlushWithMaximumWait limits how long the caller waits for it.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using VideoOS.Platform.Telemetry;
using VideoOS.Telemetry;

namespace VideoOS.Platform.Common.Telemetry
{
    internal class VideoOSTelemetryClient : Platform.Telemetry.TelemetryClient
    {
        private readonly ITelemetryManager _telemetryManager;
        private readonly string _environment;
        /// <summary>
        /// Property key under which the environment string is attached to every telemetry item.
        /// </summary>
        private const string _environmentId = "environmentID";

        public VideoOSTelemetryClient(ITelemetryManager manager, string environment)
        {
            if (manager == null)
                throw new ArgumentNullException("Telemetry Manager not found");

            _telemetryManager = manager;
            _environment = environment;
        }

        public override void TrackAvailability(string name, DateTimeOffset timeStamp, TimeSpan duration, string runLocation,
            bool success, string message = null)
        {
            // Availability, dependency, request and id-based page-view calls carry no caller
            // properties, so a fresh dictionary holds only the environment id.
            var extendedProperties = AddEnvironmentToProperties(null);

            _telemetryManager.TrackAvailability(name, timeStamp, duration, runLocation, success, message, extendedProperties);
        }

        public override void TrackDependency(string dependencyTypeName, string dependencyName, string data, DateTimeOffset startTime,
            TimeSpan duration, bool success)
        {
            var extendedProperties = AddEnvironmentToProperties(null);

            _telemetryManager.TrackDependency(dependencyTypeName, dependencyName, data, startTime, duration, success, extendedProperties);
        }

        public override void TrackEvent(string eventName, IDictionary<string, string> properties = null,
            IDictionary<string, double> metrics = null)
        {
            var extendedProperties = AddEnvironmentToProperties(properties);

            _telemetryManager.TrackEvent(eventName, extendedProperties, metrics);
        }

        public override void TrackException(Exception exception, IDictionary<string, string> properties = null, IDictionary<string, double> metrics = null)
        {
            var extendedProperties = AddEnvironmentToProperties(properties);

            _telemetryManager.TrackException(exception, extendedProperties, metrics);
        }

        public override void TrackMetric(string name, double value, IDictionary<string, string> properties = null)
        {
            var extendedProperties = AddEnvironmentToProperties(properties);

            _telemetryManager.TrackMetric(name, value, extendedProperties);
        }

        public override void TrackPageView(string name, IDictionary<string, string> properties = null, IDictionary<string, double> metrics = null)
        {
            var extendedProperties = AddEnvironmentToProperties(properties);

            // This overload has no id or duration, so both go to the manager as null.
            _telemetryManager.TrackPageView(name, null, null, extendedProperties, metrics);
        }

        public override void TrackPageView(string name, string id, TimeSpan duration)
        {
            var extendedProperties = AddEnvironmentToProperties(null);

            _telemetryManager.TrackPageView(name, id, duration, extendedProperties, null);
        }

        public override void TrackRequest(string name, DateTimeOffset startTime, TimeSpan duration, string responseCode, bool success)
        {
            var extendedProperties = AddEnvironmentToProperties(null);

            _telemetryManager.TrackRequest(name, startTime, duration, responseCode, success, extendedProperties);
        }

        public override void TrackTrace(string message, IDictionary<string, string> properties)
        {
            var extendedProperties = AddEnvironmentToProperties(properties);

            _telemetryManager.TrackTrace(message, extendedProperties);
        }

        public override void Flush()
        {
            _telemetryManager.Flush();
        }

        public override void FlushWithMaximumWait(int maximumWaitMilliseconds)
        {
            // Blocks the calling thread until Flush completes or the wait elapses, whichever comes
            // first. With a 600 ms wait and a flush that takes two seconds, the call returns after
            // about 600 ms while the flush keeps running on its own task.
            Task.Run(async ()=>
                        {
                            await Task.WhenAny(Task.Run(Flush), Task.Delay(TimeSpan.FromMilliseconds(maximumWaitMilliseconds)));
                        }).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Writes into the caller's dictionary when one is given, so the caller sees environmentID
        /// in it afterwards. Only a null argument gets a new dictionary.
        /// </summary>
        private IDictionary<string, string> AddEnvironmentToProperties(IDictionary<string, string> properties)
        {
            var extendedProperties = properties ?? new Dictionary<string, string>();

            // An existing environmentID entry is replaced by this client's value and the overwrite
            // is logged. For example, a caller value of test becomes the configured environment
            // string.
            if (extendedProperties.ContainsKey(_environmentId))
            {
                extendedProperties[_environmentId] = _environment;
                EnvironmentManager.Instance.Log(false, GetType().FullName, $"{_environmentId} has already been set.");
            }
            else
            {
                extendedProperties.Add(new KeyValuePair<string, string>(_environmentId, _environment));
            }

            return extendedProperties;
        }
    }
}
