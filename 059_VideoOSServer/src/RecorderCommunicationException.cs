#define TRACE
using System;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace VideoOS.Server
{
    /// <summary>
    /// The exception that is thrown when there is a communication error between the management service and the recorder service.
    /// </summary>
    [Serializable]
    public class RecorderCommunicationException: Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RecorderCommunicationException"/> class.
        /// </summary>
        public RecorderCommunicationException() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="RecorderCommunicationException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public RecorderCommunicationException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RecorderCommunicationException"/> class with a specified error message and a reference to the inner exception that is the cause of this exception.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="inner">The inner.</param>
        public RecorderCommunicationException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RecorderCommunicationException"/> class reading from a serialization info class.
        /// </summary>
        /// <param name="info">The info.</param>
        /// <param name="context">The context.</param>
        protected RecorderCommunicationException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
