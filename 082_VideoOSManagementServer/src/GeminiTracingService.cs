/*
 * Static helpers that shape trace calls for ETW. The exception, enter and leave variants fill in a
 * message format and level, then pass down to the TraceEtw overloads, where the chain ends; the
 * overloads with and without a level are separate entry points.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;

namespace VideoOS.Management.Server
{
    public sealed class GeminiTracingService
    {
        internal static void TraceExceptionEtw(
            int tracepoint,
            string area,
            string layer,
            Exception ex)
        {
            // The exception becomes the single argument for the "{0}" format, with no level given,
            // so this call binds to the overload without a TraceLevel.
            GeminiTracingService.TraceEtw(tracepoint, area, layer, "{0}", ex);
        }

        internal static void TraceEnterEtw(
            int tracepoint,
            string area,
            string layer,
            string methodName,
            params object[] args)
        {
            // Enter traces are always raised at Verbose level, whatever the caller's own trace
            // settings are.
            TraceEtw(
                tracepoint,
                TraceLevel.Verbose,
                area,
                layer,
                "performance",
                "Entering " + methodName,
                args);
        }

        internal static void TraceLeaveEtw(
            int tracepoint,
            string area,
            string layer,
            string methodName,
            params object[] args)
        {
            // Mirrors the enter call with a "Leaving " prefix, so both reach the same overload.
            TraceEtw(
                tracepoint,
                TraceLevel.Verbose,
                area,
                layer,
                "performance",
                "Leaving " + methodName,
                args);
        }

        [Localizable(false)]
        internal static void TraceEtw(
            int tracepoint,
            TraceLevel level,
            string area,
            string layer,
            string message,
            params object[] args)
        {
            // Passes null tags, forwarding to the overload that also takes a tags array.
            TraceEtw(tracepoint, level, area, layer, null, message, args);
        }

        [Localizable(false)]
        internal static void TraceEtw(
            int tracepoint,
            TraceLevel level,
            string area,
            string layer,
            string[] tags,
            string message,
            params object[] args)
        {
        }

        [Localizable(false)]
        internal static void TraceEtw(
            int tracepoint,
            string area,
            string layer,
            string message,
            params object[] args)
        {
        }
    }
}
