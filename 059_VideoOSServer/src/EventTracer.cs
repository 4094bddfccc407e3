using System;
using System.ComponentModel;
using System.Diagnostics.Tracing;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Security;
using System.Security.Cryptography.X509Certificates;

using Newtonsoft.Json;

using VideoOS.Common.Integration;

namespace VideoOS.Server
{
    /// <summary>
    /// Instrumentation event source
    /// </summary>
    [EventSource(Name = "VideoOS-ServerService-Tracing")]
    internal sealed class EventTracer : EventSource, IEventTrace
    {
        /// <summary>
        /// Lazy creates the single shared EventSource on first use and is thread-safe by default,
        /// so concurrent first calls to Log still get one instance.
        /// </summary>
        private static Lazy<EventTracer> _log = new Lazy<EventTracer>(() => new EventTracer());

        /// <summary>
        /// Instance of <see cref="EventTracer"/>
        /// </summary>
        public static EventTracer Log { get { return _log.Value; } }

        /// <summary>
        /// Constructor
        /// </summary>
        public EventTracer()
            : base()
        {
        }
        /// <summary>
        /// Trace free form message.
        /// </summary>
        /// <param name="message">Message to trace</param>
        [Event((int)EventId.Message, Level = EventLevel.Verbose)]
        [Localizable(isLocalizable: false)]
        public void Trace(string message)
        {
            // IsEnabled is checked first so that, with no listener attached, tracing costs only
            // this call and no event payload is built.
            if (IsEnabled())
            {
                WriteEvent((int)EventId.Message, message);
            }
        }

        /// <summary>
        /// This overload has no Event attribute and only forwards the formatted text to
        /// Trace(string), so its output is logged under the Message event.
        /// </summary>
        [Localizable(isLocalizable: false)]
        public void Trace(string format, params object[] args)
        {
            if (IsEnabled())
            {
                // A null format or null args drops the message silently instead of letting
                // string.Format throw from inside tracing.
                if (format != null && args != null)
                {
                    // Invariant culture keeps numbers and dates in trace text the same whatever
                    // the server locale is.
                    this.Trace(string.Format(CultureInfo.InvariantCulture, format, args));
                }
            }
        }

        /// <summary>
        /// Start a timing tracer.
        /// <code>
        /// using (new EventTracerTimer())
        /// </code>
        /// </summary>
        /// <param name="methodName">Name of method to trace</param>
        [Event((int)EventId.MethodStart, Level = EventLevel.Informational)]
        [Localizable(isLocalizable: false)]
        public void TraceMethodStart(string methodName)
        {
            if (IsEnabled())
            {
                WriteEvent((int)EventId.MethodStart, methodName);
            }
        }

        /// <summary>
        /// Start a timing tracer.
        /// <code>
        /// using (new EventTracerTimer())
        /// </code>
        /// </summary>
        /// <param name="methodName">Name of method to trace</param>
        /// <param name="additionalParameters">Any additional information that may be interesting.</param>
        [NonEvent]
        [Localizable(isLocalizable: false)]
        public void TraceMethodStart(string methodName, object additionalParameters)
        {
            if (IsEnabled())
            {
                // This overload forwards to the MethodStart event, which carries only the
                // method name in its payload.
                this.TraceMethodStart(methodName);
            }
        }

        /// <summary>
        /// Stop tracing the method.
        /// <code>
        /// using (new EventTracerTimer())
        /// </code>
        /// </summary>
        /// <param name="methodName">Name of method to trace</param>
        [Event((int)EventId.MethodStop, Level = EventLevel.Informational)]
        [Localizable(isLocalizable: false)]
        public void TraceMethodStop(string methodName)
        {
            if (IsEnabled())
            {
                WriteEvent((int)EventId.MethodStop, methodName);
            }
        }

        /// <summary>
        /// These ids must match the Event attributes above; changing a value changes the event id
        /// that listeners see.
        /// </summary>
        private static class EventId
        {
            public const ushort Message = 1;
            public const ushort MethodStart = 2;
            public const ushort MethodStop = 3;
        }
    }

    /// <summary>
    /// Helper to trace elapsed time in a method.
    /// </summary>
    public struct EventTracerTimer : IDisposable
    {
        private readonly string _methodName;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="methodName">Name of the calling method, supplied by the compiler.</param>
        /// <param name="additionalParameters">Additional information or trace.</param>
        public EventTracerTimer([CallerMemberName] string methodName = "", object additionalParameters = null)
        {
            // With CallerMemberName the compiler supplies the calling method's name, so "using
            // (new EventTracerTimer())" in Save logs "Save" at start and stop.
            _methodName = methodName;
            // The start event is written in the constructor and the stop event in Dispose; the
            // time between the two events is the measured span.
            EventTracer.Log.TraceMethodStart(_methodName, additionalParameters);
        }

        /// <summary>
        /// Dispose of object
        /// </summary>
        public void Dispose()
        {
            // A default-constructed struct never traced a start and has a null method name, so
            // disposing it writes a stop with no matching start.
            EventTracer.Log.TraceMethodStop(_methodName);
        }
    }
}
