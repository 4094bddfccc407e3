/*
 * Trace settings a connection reads: whether tracing and payload tracing are on, and the logger to
 * write to.
 */
using Microsoft.Extensions.Logging;

namespace VideoOS.Recorder.WebServer
{
    internal interface IWebConnectionTrace
    {
        bool IsEnabled { get; }

        bool IsPayloadTraceEnabled { get; }

        ILogger Logger { get; }
    }
}
