using System;
using System.Collections.Generic;

namespace VideoOS.Platform.Telemetry
{
    /// <summary>
    /// A telemetry item that gathers its properties and is sent on its own.
    /// </summary>
    public abstract class TrackData : ITrackData
    {
        internal readonly Dictionary<string, string> Properties = new Dictionary<string, string>();

        void ITrackData.AddProperty(PropertyKeys property, string classFullName)
        {
            Properties[property.ToString()] = classFullName;
        }

        void ITrackData.AddDeprecatedProperty()
        {
            Properties[PropertyKeys.Deprecated.ToString()] = bool.TrueString;
        }

        public abstract void Send(bool telemetryRateLimited = true);
    }

    /// <summary>
    /// A page view of a class (its full name), with the member that was used (info) where given, sent
    /// through the client's telemetry client; rate-limited as <see cref="TrackEventData"/> unless the
    /// caller says otherwise.
    /// </summary>
    public class TrackPageViewData : TrackData
    {
        private static readonly TimeSpan RateLimitInterval = TimeSpan.FromMinutes(1);
        private static readonly Dictionary<string, DateTime> LastSent = new Dictionary<string, DateTime>();

        private readonly string _pageName;

        public TrackPageViewData(Type type, bool deprecated, string info)
        {
            _pageName = type.FullName;
            ((ITrackData)this).AddProperty(PropertyKeys.Identifier, type.FullName);
            if (info != null)
            {
                ((ITrackData)this).AddProperty(PropertyKeys.SubIdentifier, info);
            }
            if (deprecated)
            {
                ((ITrackData)this).AddDeprecatedProperty();
            }
        }

        public override void Send(bool telemetryRateLimited = true)
        {
            if (telemetryRateLimited)
            {
                string key = _pageName + "/" + (Properties.TryGetValue(PropertyKeys.SubIdentifier.ToString(), out string info) ? info : null);
                lock (LastSent)
                {
                    DateTime now = DateTime.UtcNow;
                    if (LastSent.TryGetValue(key, out DateTime last) && now - last < RateLimitInterval)
                    {
                        return;
                    }
                    LastSent[key] = now;
                }
            }
            ClientControl.Instance?.TelemetryClient.TrackPageView(_pageName, Properties);
        }
    }
}
