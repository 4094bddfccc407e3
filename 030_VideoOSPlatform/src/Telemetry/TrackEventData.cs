using System;
using System.Collections.Generic;

namespace VideoOS.Platform.Telemetry
{
    /// <summary>
    /// One telemetry event, named after the message or command that was handled, sent through the
    /// client's telemetry client, with what the handler found (info) where given. An event is
    /// rate-limited unless the caller says otherwise: it is then sent at most once a minute by name.
    /// </summary>
    public class TrackEventData : ITrackData
    {
        private static readonly TimeSpan RateLimitInterval = TimeSpan.FromMinutes(1);
        private static readonly Dictionary<string, DateTime> LastSent = new Dictionary<string, DateTime>();

        private readonly string _eventName;
        private readonly Dictionary<string, string> _properties = new Dictionary<string, string>();

        public TrackEventData(string eventName, string info = null)
        {
            _eventName = eventName;
            if (info != null)
            {
                _properties["Info"] = info;
            }
        }

        /// <summary>
        /// An event that marks, where deprecated is true, the use of a deprecated message or command.
        /// </summary>
        public TrackEventData(string eventName, bool deprecated, string info = null) : this(eventName, info)
        {
            if (deprecated)
            {
                ((ITrackData)this).AddDeprecatedProperty();
            }
        }

        void ITrackData.AddProperty(PropertyKeys property, string classFullName)
        {
            _properties[property.ToString()] = classFullName;
        }

        void ITrackData.AddDeprecatedProperty()
        {
            _properties[PropertyKeys.Deprecated.ToString()] = bool.TrueString;
        }

        public void Send(bool telemetryRateLimited = true)
        {
            if (telemetryRateLimited)
            {
                lock (LastSent)
                {
                    DateTime now = DateTime.UtcNow;
                    if (LastSent.TryGetValue(_eventName, out DateTime last) && now - last < RateLimitInterval)
                    {
                        return;
                    }
                    LastSent[_eventName] = now;
                }
            }
            ClientControl.Instance?.TelemetryClient.TrackEvent(_eventName, _properties);
        }
    }
}
