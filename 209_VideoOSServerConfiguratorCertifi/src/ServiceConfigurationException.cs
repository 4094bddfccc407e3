using System;
using System.Runtime.Serialization;

namespace VideoOS.ServerConfigurator.CertificateRegistration
{
    /// <summary>
    /// Container for exceptions within the Service context. Normally this is a system error and not something that
    /// should be handled by the user and therefore should normally not be catched.
    /// </summary>
    [Serializable]
    public class ServiceConfigurationException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the ServiceConfigurationException class.
        /// </summary>
        public ServiceConfigurationException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the ServiceConfigurationException class with a specified error message.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public ServiceConfigurationException(string message) : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the ServiceConfigurationException class with a specified error message and a reference to the inner
        /// exception that is the cause of this exception.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="innerException">The exception that is the cause of the current exception, or a null reference if no inner exception is specified.</param>
        public ServiceConfigurationException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the ServiceConfigurationException class with serialized data.
        /// </summary>
        /// <param name="info">The <see cref="T:System.Runtime.Serialization.SerializationInfo" /> object that holds the serialized object data.</param>
        /// <param name="context">The <see cref="T:System.Runtime.Serialization.StreamingContext" /> that contains contextual information about the source or destination.</param>
        /// <exception cref="T:System.ArgumentNullException">The <paramref name="info" /> parameter is null.</exception>
        /// <exception cref="T:System.Runtime.Serialization.SerializationException">The class name is null or <see cref="P:System.Exception.HResult" /> is zero (0).</exception>
        protected ServiceConfigurationException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
