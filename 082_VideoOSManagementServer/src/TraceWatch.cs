/*
 * Times a block of work wrapped in a using statement. The constructor stores the trace details and
 * starts a Stopwatch. Dispose stops it and sends a trace through GeminiTracingService.TraceEtw
 * only when the elapsed time exceeds the timeout.
 */
using System;
using System.Diagnostics;
using System.Globalization;

namespace VideoOS.Management.Server
{
    internal class TraceWatch : IDisposable
    {
        private IGeminiRequestContext RequestContext
        {
            get;
            set;
        }

        private int Tracepoint
        {
            get;
            set;
        }

        private TraceLevel TraceLevel
        {
            get;
            set;
        }

        private Stopwatch Watch
        {
            get;
            set;
        }

        private TimeSpan Timeout
        {
            get;
            set;
        }

        private string Area
        {
            get;
            set;
        }

        private string Layer
        {
            get;
            set;
        }

        private string Format
        {
            get;
            set;
        }

        private object[] Args
        {
            get;
            set;
        }

        public TraceWatch(IGeminiRequestContext requestContext, int tracepoint, TraceLevel traceLevel, TimeSpan timeout, string area, string layer, string format, params object[] args)
        {
            RequestContext = requestContext;
            Tracepoint = tracepoint;
            TraceLevel = traceLevel;
            Timeout = timeout;
            Area = area;
            Layer = layer;
            Format = format;
            Args = args;

            Watch = new Stopwatch();
            Watch.Start();
        }

        public void Dispose()
        {
            Watch.Stop();
            // The comparison is strictly greater: with a 500 ms timeout, a 500 ms run is not
            // traced but a 501 ms run is. A zero timeout traces nearly every run.
            if (Watch.Elapsed > Timeout)
            {
                // The query text is formatted only once tracing is decided, using invariant
                // culture. The stored format and args must match, or string.Format throws here,
                // inside Dispose.
                string query = string.Format(CultureInfo.InvariantCulture, Format, Args);
                const string _stringFormat = "TimeElapsed: {0}ms Query: {1}";
                GeminiTracingService.TraceEtw(Tracepoint, TraceLevel, Area, Layer, _stringFormat, Watch.ElapsedMilliseconds, query);
            }
        }
    }
}
