using System;

namespace VideoOS.SqlUpdate.Core.Logger
{
    /// <summary>
    /// An error is logged as an exception instead of a message.
    /// </summary>
    public interface ILogger
    {
        void LogInformation(string message);
        void LogWarning(string message);
        void LogDebug(string message);
        void LogError(Exception e);
    }
}
