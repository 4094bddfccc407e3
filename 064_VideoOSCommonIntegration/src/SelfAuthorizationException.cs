using System;
using System.Runtime.Serialization;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// This exception is used when a the requested authorization requires a challenge/response by a second x-party. However the user should not challenge/response him/herself.
    /// </summary>
    [Serializable]
    public class SelfAuthorizationException : Exception
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public SelfAuthorizationException()
        {
        }

        /// <summary>
        /// With message
        /// </summary>
        /// <param name="message"></param>
        public SelfAuthorizationException(string message) : base(message)
        {
        }

        /// <summary>
        /// With message and inner exception
        /// </summary>
        /// <param name="message"></param>
        /// <param name="innerException"></param>
        public SelfAuthorizationException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// For serialization
        /// </summary>
        /// <param name="serializationInfo"></param>
        /// <param name="context"></param>
        protected SelfAuthorizationException(SerializationInfo serializationInfo,
                                             StreamingContext context)
            : base(serializationInfo, context)
        {
        }
    }
}
