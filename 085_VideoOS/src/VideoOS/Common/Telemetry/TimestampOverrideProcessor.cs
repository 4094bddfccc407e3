namespace VideoOS.Common.Telemetry;

using System;
using OpenTelemetry;
using OpenTelemetry.Logs;

/// <summary>
/// Gives a log record the time of the entry that it carries on (its attribute
/// <see cref="OriginalTimestampPropertyName"/>, a DateTime), so that entries forwarded later, such as
/// the recording server's queued audit and system entries, keep the time they were made.
/// </summary>
public sealed class TimestampOverrideProcessor : BaseProcessor<LogRecord>
{
    public const string OriginalTimestampPropertyName = "OriginalTimestamp";

    public override void OnEnd(LogRecord data)
    {
        if (data.Attributes == null)
        {
            return;
        }

        foreach (var attribute in data.Attributes)
        {
            if (attribute.Key == OriginalTimestampPropertyName && attribute.Value is DateTime timestamp)
            {
                data.Timestamp = timestamp.ToUniversalTime();
            }
        }
    }
}
