using System;

namespace VideoOS.Transact.Server.Logging
{
    /// <summary>
    /// Simple logging interface for writing entries to the system's log.
    /// </summary>
    public interface ILog
    {
        /// <summary>
        /// Writes a log entry of type 'debug'.
        /// </summary>
        /// <param name="origin">The origin, usually the sender object of the message.</param>
        /// <param name="text">The text to write.</param>
        void Debug(object origin, string text);

        /// <summary>
        /// Writes a log entry of type 'debug'.
        /// </summary>
        /// <param name="origin">The origin, usually the sender object of the message.</param>
        /// <param name="text">The text to write.</param>
        /// <param name="exception">The exception to write. Can by null.</param>
        void Debug(object origin, string text, Exception exception);

        /// <summary>
        /// Writes a log entry of type 'info'.
        /// </summary>
        /// <param name="origin">The origin, usually the sender object of the message.</param>
        /// <param name="text">The text to write.</param>
        void Info(object origin, string text);

        /// <summary>
        /// Writes a log entry of type 'error'.
        /// </summary>
        /// <param name="origin">The origin, usually the sender object of the message.</param>
        /// <param name="text">The text to write.</param>
        void Error(object origin, string text);

        /// <summary>
        /// Writes a log entry of type 'error'.
        /// </summary>
        /// <param name="origin">The origin, usually the sender object of the message.</param>
        /// <param name="text">The text to write.</param>
        /// <param name="exception">The exception to write. Can by null.</param>
        void Error(object origin, string text, Exception exception);
    }
}
