/*
 * Gives a telemetry client whose tracking and flushing methods all have empty bodies, so every
 * call accepts its arguments and records or sends nothing. Each member is virtual, so a derived
 * client can override just the calls it needs while the others stay silent no-ops.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.Platform.Telemetry
{
    internal class TelemetryClient
    {
        /// <summary>
        /// The base ignores all arguments, so null names, null dictionaries or a zero duration
        /// cause no error here.
        /// </summary>
        public virtual void TrackAvailability(string name, DateTimeOffset timeStamp, TimeSpan duration, string runLocation, bool success, string message = null) { }
        public virtual void TrackDependency(string dependencyTypeName, string dependencyName, string data, DateTimeOffset startTime, TimeSpan duration, bool success) { }
        public virtual void TrackEvent(string eventName, IDictionary<string, string> properties = null, IDictionary<string, double> metrics = null) { }
        public virtual void TrackException(Exception exception, IDictionary<string, string> properties = null, IDictionary<string, double> metrics = null) { }
        public virtual void TrackMetric(string name, double value, IDictionary<string, string> properties = null) { }
        public virtual void TrackPageView(string name, string id, TimeSpan duration) { }
        public virtual void TrackPageView(string name, IDictionary<string, string> properties = null, IDictionary<string, double> metrics = null) { }
        public virtual void TrackRequest(string name, DateTimeOffset startTime, TimeSpan duration, string responseCode, bool success) { }
        public virtual void TrackTrace(string message, IDictionary<string, string> properties) { }
        /// <summary>
        /// This base keeps nothing buffered, so Flush has nothing to send; only a derived client's
        /// override can do any work here.
        /// </summary>
        public virtual void Flush() { }
        /// <summary>
        /// Flushes, waiting no longer than the given time; does nothing here either.
        /// </summary>
        public virtual void FlushWithMaximumWait(int maximumWaitMilliseconds) { }
    }
}
