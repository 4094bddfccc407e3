using System;

namespace VideoOS.SqlUpdate.Core.Logger
{
    /// <summary>
    /// An error is logged as an exception instead of a message. It is also the logger that the
    /// script, database and version classes take, so one console logger serves them all.
    /// </summary>
    public interface ILogger : Microsoft.Extensions.Logging.ILogger
    {
        void LogInformation(string message);
        void LogWarning(string message);
        void LogDebug(string message);
        void LogError(Exception e);
    }
}
