namespace VideoOS.Common.Telemetry;

using OpenTelemetry;
using OpenTelemetry.Logs;

/// <summary>
/// Passes log records to the exporter it wraps and remembers whether the last export failed, so
/// that a caller that forwards queued entries (the recording server's log forwarding) stops and
/// keeps the rest for later.
/// </summary>
public sealed class ErrorAwareExporter : BaseExporter<LogRecord>
{
    private readonly BaseExporter<LogRecord> _exporter;

    public ErrorAwareExporter(BaseExporter<LogRecord> exporter)
    {
        _exporter = exporter;
    }

    /// <summary>
    /// Whether the last export of any of the process's exporters failed.
    /// </summary>
    public static bool LastExportFailed { get; private set; }

    public override ExportResult Export(in Batch<LogRecord> batch)
    {
        ExportResult result = _exporter.Export(batch);
        LastExportFailed = result != ExportResult.Success;
        return result;
    }

    protected override bool OnShutdown(int timeoutMilliseconds)
    {
        return _exporter.Shutdown(timeoutMilliseconds);
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            _exporter.Dispose();
        }

        base.Dispose(disposing);
    }
}
