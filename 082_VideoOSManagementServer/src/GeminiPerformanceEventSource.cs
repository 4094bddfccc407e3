using System;
using System.Diagnostics.Tracing;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Without Event attributes, EventSource numbers events 1, 2, … in declaration order. The ids
    /// passed to WriteEvent must match those positions, so reordering these methods or adding one
    /// above them breaks the events.
    /// </summary>
    public class GeminiPerformanceEventSource : EventSource
    {
        /// <summary>Used to declare that the method is about to start executing. </summary>
        /// <remarks>Once declared, we expect a MethodStop to follow it.</remarks>
        public void MethodStart(Guid uniqueidentifier, Guid hostId, string methodName)
        {
            WriteEvent(1, uniqueidentifier, hostId, methodName);
        }

        /// <summary> Used to declare a method has stopped.   Every MethodStart should
        /// eventually be followed by a MethodStop.   </summary>
        /// <remarks> Methods that can never return (e.g. worker threads that loop
        /// forever) don't need to 'stop' their method.</remarks>
        public void MethodStop(Guid uniqueidentifier, Guid hostId, string methodName, long duration)
        {
            WriteEvent(2, uniqueidentifier, hostId, methodName, duration);
        }

        /// <summary> Singleton class </summary>
        public static GeminiPerformanceEventSource Log = new GeminiPerformanceEventSource();
    }
}
