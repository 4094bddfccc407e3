using System;

namespace VideoOS.LPR.Common
{
    /// <summary>
    /// A logging interface used to write diagnostic messages at debug, info, warning and error level.
    /// </summary>
    public interface ILprLog
    {
        /// <summary>
        /// Init is expected to run before any logging call.
        /// </summary>
        void Init();
        /// <summary>
        /// Close ends logging until Init runs again.
        /// </summary>
        void Close();
        void LogDebug(string message);
        void LogDebug(string service, string message);
        void LogInfo(string message);
        void LogInfo(object service, string message);
        void LogError(string message);
        /// <summary>
        /// The error argument may not be recorded by every implementation.
        /// </summary>
        void LogError(object service, string message, Exception error);
        void LogWarning(string message);
        void LogWarning(object service, string message);
    }
}
