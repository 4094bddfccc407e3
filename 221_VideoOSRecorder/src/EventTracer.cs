/*
 * Publishes the recorder's trace messages and its method start and stop marks as events of one
 * EventSource, reached through the lazily created Log instance. Each method writes only while a
 * listener has enabled the source.
 */
using System;
using System.Diagnostics.Tracing;
using System.Globalization;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Instrumentation event source of the recording server.
    /// </summary>
    [EventSource(Name = "VideoOS-RecorderService-Tracing")]
    internal sealed class EventTracer : EventSource
    {
        /// <summary>
        /// In Lazy's default thread-safe mode, only one EventSource is created even when several
        /// threads read Log first.
        /// </summary>
        private static Lazy<EventTracer> _log = new Lazy<EventTracer>(() => new EventTracer());

        /// <summary>
        /// Instance of <see cref="EventTracer"/>
        /// </summary>
        public static EventTracer Log { get { return _log.Value; } }

        [Event(EventId.Message, Level = EventLevel.Verbose)]
        public void Trace(string message)
        {
            if (IsEnabled())
            {
                WriteEvent(EventId.Message, message);
            }
        }

        /// <summary>
        /// This overload is not an event itself. It formats with the invariant culture only while
        /// the source is enabled and passes the text to Trace; a null format or args writes
        /// nothing.
        /// </summary>
        [NonEvent]
        public void Trace(string format, params object[] args)
        {
            if (IsEnabled() && format != null && args != null)
            {
                Trace(string.Format(CultureInfo.InvariantCulture, format, args));
            }
        }

        [Event(EventId.MethodStart, Level = EventLevel.Informational)]
        public void TraceMethodStart(string methodName)
        {
            if (IsEnabled())
            {
                WriteEvent(EventId.MethodStart, methodName);
            }
        }

        [Event(EventId.MethodStop, Level = EventLevel.Informational)]
        public void TraceMethodStop(string methodName)
        {
            if (IsEnabled())
            {
                WriteEvent(EventId.MethodStop, methodName);
            }
        }

        /// <summary>
        /// Each id must match both the Event attribute and the WriteEvent call of its method.
        /// </summary>
        private static class EventId
        {
            public const int Message = 1;
            public const int MethodStart = 2;
            public const int MethodStop = 3;
        }
    }
}
