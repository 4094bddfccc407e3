namespace VideoOS.Common.Telemetry;

using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;

/// <summary>
/// The process-wide telemetry entry point under the namespace its callers use (the newer name of
/// this assembly's VideoOS.Utilities.Telemetry).
/// </summary>
public static class Telemetry
{
    /// <summary>
    /// The logger factory that the shared code of the process creates its loggers from. Telemetry is
    /// off until the host sets a configured factory: the default factory's loggers write nothing.
    /// </summary>
    public static ILoggerFactory ProcessLoggerFactoryInstance { get; set; } = NullLoggerFactory.Instance;

    /// <summary>
    /// A logger of the given name from the process's logger factory.
    /// </summary>
    public static ILogger GetILogger(string categoryName) => ProcessLoggerFactoryInstance.CreateLogger(categoryName);
}
