using System;

namespace VideoOS.Utilities.Globalization
{
    /// <summary>
    /// Thrown when an expectation regarding time zones is not met.
    /// </summary>
    public class TimeZoneNotFoundException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the Exception class.
        /// </summary>
        public TimeZoneNotFoundException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the Exception class with a specified error message.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public TimeZoneNotFoundException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the Exception class
        /// with a specified error message and a reference to the inner exception that
        /// is the cause of this exception.
        /// </summary>
        /// <param name="message">The error message that explains the reason
        /// for the exception.</param>
        /// <param name="innerException">The exception that is the cause of the
        /// current exception. If the innerException parameter is not a null
        /// reference, the current exception is raised in a catch block that handles
        /// the inner exception.</param>
        public TimeZoneNotFoundException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
