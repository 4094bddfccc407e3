using System;

namespace VideoOS.ServiceHost.Common
{
    /// <summary>
    /// Interface used to allow a class to log messages.
    /// </summary>
    public interface ICommunicationServiceHostLog
    {
        /// <summary>
        /// Write a message into the log file at debug level
        /// </summary>
        /// <param name="service">Name or class of the service which generates the message</param>
        /// <param name="format">Message format</param>
        void Debug(string service, string format);

        /// <summary>
        /// Write a message into the log file at info level
        /// </summary>
        /// <param name="service">Name or class of the service which generates the message</param>
        /// <param name="message">Message to log</param>
        void Info(object service, string message);

        /// <summary>
        /// Write a message into the log file at error level
        /// </summary>
        /// <param name="service">Name or class of the service which generates the message</param>
        /// <param name="message">Message to log</param>
        /// <param name="logError">Exctption to log</param>
        void Error(object service, string message, Exception logError);
    }
}
