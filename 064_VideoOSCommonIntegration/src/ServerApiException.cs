using System;
using System.Runtime.Serialization;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Thrown when a strong exception type is required, but a more generic one is expected.
    /// </summary>
    [Serializable]
    public class ServerApiException : ServerServiceException
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public ServerApiException()
        {
        }

        /// <summary>
        /// Initializes an instance of ServerApiException with a message.
        /// </summary>
        /// <param name="message"></param>
        public ServerApiException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes an instance of ServerApiException with a message and an inner exception.
        /// </summary>
        /// <param name="message"></param>
        /// <param name="innerException"></param>
        public ServerApiException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes an instance of ServerApiException with serializable objects.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected ServerApiException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
