/*
 * Emits method start and stop events through an EventSource named VideoOS-Licensing-Tracing,
 * exposed as one lazily created instance.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.Tracing;

namespace VideoOS.Common.Integration
{
    [EventSource(Name = "VideoOS-Licensing-Tracing")]
    public sealed class LicensingEventTracer : EventSource
    {
        public static LicensingEventTracer Logger => _logger.Value;

        [Event(TracingMethodStart, Level = EventLevel.Informational)]
        [Localizable(false)]
        public void TraceMethodStart(string methodName)
        {
            // IsEnabled skips WriteEvent when no listener is attached.
            if (IsEnabled())
            {
                WriteEvent(TracingMethodStart, methodName);
            }
        }

        [Event(TracingMethodStop, Level = EventLevel.Informational)]
        [Localizable(false)]
        public void TraceMethodStop(string methodName)
        {
            if (IsEnabled())
            {
                WriteEvent(TracingMethodStop, methodName);
            }
        }

        /// <summary>
        /// These IDs must match the Event attributes above, since EventSource requires the ID
        /// passed to WriteEvent to equal the attributed method's event ID.
        /// </summary>
        private const ushort TracingMethodStart = 2;
        private const ushort TracingMethodStop = 3;
        private static Lazy<LicensingEventTracer> _logger = new Lazy<LicensingEventTracer>(() => new LicensingEventTracer());
    }
}
