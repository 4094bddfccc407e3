using System;

namespace VideoOS.EventServer.Communication
{
    /// <summary>
    /// Exception thrown when the service on a given host is not registered
    /// </summary>
    public class ServiceNotRegisteredException : Exception
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="T:System.Exception"/> class.
        /// </summary>
        /// <filterpriority>2</filterpriority>
        public ServiceNotRegisteredException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:System.Exception"/> class with a specified error message.
        /// </summary>
        /// <param name="message">The message that describes the error.</param><filterpriority>2</filterpriority>
        public ServiceNotRegisteredException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:System.Exception"/> class with a specified error message and a reference to the inner exception that is the cause of this exception.
        /// </summary>
        /// <param name="message">The error message that explains the reason for the exception.</param><param name="innerException">The exception that is the cause of the current exception. If the <paramref name="innerException"/> parameter is not a null reference, the current exception is raised in a <see langword="catch"/> block that handles the inner exception.</param><filterpriority>2</filterpriority>
        public ServiceNotRegisteredException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
