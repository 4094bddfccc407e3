using System;
using System.Runtime.Serialization;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Thrown when a request has been rejected by the server. This can stem from an expired lease,
    /// inability to perform an operation on the server such as deleting the last administrator,
    /// inability to find a block of available ports etc.
    /// </summary>
    [Serializable]
    public class ServerSecurityException : ServerServiceException
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public ServerSecurityException()
        {
        }

        /// <summary>
        /// Initializes an instance of ServerSecurityException with a message.
        /// </summary>
        /// <param name="message"></param>
        public ServerSecurityException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes an instance of ServerSecurityException with serializable objects.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected ServerSecurityException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
