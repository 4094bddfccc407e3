using System;
using System.Runtime.Serialization;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Exception used with dual authorization when dual authorization is required and the client does not login+authorize in the same SID.
    /// </summary>
    [Serializable]
    public class DualAuthorizationRequiredException : Exception
    {
        /// <summary>
        /// Default
        /// </summary>
        public DualAuthorizationRequiredException()
        {
        }

        /// <summary>
        /// Exception with message
        /// </summary>
        /// <param name="message"></param>
        public DualAuthorizationRequiredException(string message) : base(message)
        {
        }

        /// <summary>
        /// Exception, with message and inner exception
        /// </summary>
        /// <param name="message"></param>
        /// <param name="innerException"></param>
        public DualAuthorizationRequiredException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// For serialization
        /// </summary>
        /// <param name="serializationInfo"></param>
        /// <param name="context"></param>
        protected DualAuthorizationRequiredException(SerializationInfo serializationInfo,
                                                     StreamingContext context)
            : base(serializationInfo, context)
        {
        }
    }
}
