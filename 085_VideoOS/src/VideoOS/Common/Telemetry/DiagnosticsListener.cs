namespace VideoOS.Common.Telemetry;

using System;
using System.Diagnostics.Tracing;
using Microsoft.Extensions.Logging;

/// <summary>
/// Passes the warnings and errors that the OpenTelemetry exporters report about themselves (their
/// event sources) to a logger of the process's logger factory, until it is disposed.
/// </summary>
public sealed class DiagnosticsListener : EventListener
{
    private readonly ILogger _logger;

    internal DiagnosticsListener(ILogger logger)
    {
        // Event sources created before this point are announced from the base constructor,
        // before _logger is set; OnEventSourceCreated enables them without logging.
        _logger = logger;
    }

    protected override void OnEventSourceCreated(EventSource eventSource)
    {
        if (eventSource.Name.StartsWith("OpenTelemetry", StringComparison.Ordinal))
        {
            EnableEvents(eventSource, EventLevel.Warning);
        }
    }

    protected override void OnEventWritten(EventWrittenEventArgs eventData)
    {
        if (_logger == null)
        {
            return;
        }

        string message = eventData.Message ?? eventData.EventName ?? string.Empty;
        if (eventData.Payload != null && eventData.Payload.Count > 0)
        {
            object[] arguments = new object[eventData.Payload.Count];
            eventData.Payload.CopyTo(arguments, 0);
            message = string.Format(System.Globalization.CultureInfo.InvariantCulture, message, arguments);
        }

        _logger.Log(eventData.Level <= EventLevel.Error ? LogLevel.Error : LogLevel.Warning, "{EventSource}: {Message}", eventData.EventSource.Name, message);
    }
}
