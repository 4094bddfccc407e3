using System;
using System.Runtime.Serialization;

namespace VideoOS.Common.Integration.MediaDatabase
{
    /// <summary>
    /// The exception that is thrown when a Media Database configuration's XML content is in an invalid format.
    /// </summary>
    [Serializable]
    public class InvalidConfigurationXmlException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidConfigurationXmlException"/> class.
        /// </summary>
        public InvalidConfigurationXmlException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidConfigurationXmlException"/> class.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public InvalidConfigurationXmlException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidConfigurationXmlException"/> class.
        /// </summary>
        /// <param name="message">The error message that explains the reason for the exception.</param>
        /// <param name="inner">The exception that is the cause of the current exception. If the inner parameter is not null, the current exception is raised in a catch block that handles the inner exception.</param>
        public InvalidConfigurationXmlException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidConfigurationXmlException"/> class.
        /// </summary>
        /// <param name="info">The <see cref="SerializationInfo"/> that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">An object that describes the source or destination of the serialized stream that is associated with the new exception.</param>
        protected InvalidConfigurationXmlException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
