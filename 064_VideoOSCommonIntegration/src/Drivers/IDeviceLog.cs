using System;

namespace VideoOS.Common.Integration.Drivers
{
    /// <summary>
    /// The log of one device, which its media processing, pipelines and table writers write to.
    /// </summary>
    public interface IDeviceLog
    {
        /// <summary>
        /// Whether debug entries are written.
        /// </summary>
        bool IsLogDebugEnabled { get; }

        void LogDebug(string entry);

        void LogWarning(string entry);

        void LogError(string entry);

        void LogException(Exception exception, string comment);

        /// <summary>
        /// Logs the entry (begin) or exit of the calling method.
        /// </summary>
        void LogMethod(bool begin);
    }
}
