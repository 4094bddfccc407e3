namespace VideoOS.Utilities.Telemetry;

using Microsoft.Extensions.Logging;
using System;

/// <summary>
/// A factory for creating localized loggers.
/// The factory allows creating instances of ILocalizedLogger that can log messages in different languages.
/// </summary>
public interface ILocalizedLoggerFactory : IDisposable
{
    /// <summary>
    /// Creates a new instance of ILocalizedLogger that can log messages in different languages.
    /// </summary>
    /// <param name="name">The name of the logger.</param>
    /// <returns>The new instance of ILocalizedLogger.</returns>
    ILocalizedLogger CreateLocalizedLogger(string name);
}
