namespace  VideoOS.Utilities.Telemetry;

using Microsoft.Extensions.Logging;
using System;
using System.Globalization;

/// <summary>
/// Represents a logger that supports different log message localization.
/// It encapsulates the original .NET logger and provides additional functionality to log messages in different languages.
/// The ILocalizedLogger interface is used to log messages that are parameterized and localized with the fully qualified
/// type name of the log message and the log message parameters. These parameters as well as the log message itself
/// are then used in the function provided as the third parameter of the Log method. This function should be responsible
/// for providing the log message in the current culture as the input parameter determines the culture
/// to be used to localize the log message and parameters. Also the function will get the array of parameters
/// associated with the log message so it can use these parameters to format the log message.
/// Since the format and the parameters of the log message are provided by the function, the LocalizedLogger class
/// is responsible for delegating the logging to the original .NET logger with the localized parameters
/// for different languages. It is a proxy for the original .NET logger that is created by the LoggerFactory
/// for a given category name.
/// </summary>
public interface ILocalizedLogger
{
    /// <summary>
    /// The function receives the culture to use and returns the message parts for it, so the text
    /// is built only for the culture being logged in.
    /// </summary>
    void Log(LogLevel logLevel, Func<CultureInfo, LogItem[]> parameterFunc);

    /// <summary>
    /// The logger created by the factory that this instance sends its output to.
    /// </summary>
    ILogger BaseLogger { get; }

    /// <summary>
    /// The culture passed to the parameter function when messages are localized.
    /// </summary>
    CultureInfo Culture { get; }
}
