using System;
using System.Runtime.Serialization;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// This exception is used when a operator or supervisor of a specific client profile is not allowed to challenge/response in a authorization typed to role.
    /// </summary>
    [Serializable]
    public class NotMemberOfAuthorizationRoleException : Exception
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public NotMemberOfAuthorizationRoleException()
        {
        }

        /// <summary>
        /// With message
        /// </summary>
        /// <param name="message"></param>
        public NotMemberOfAuthorizationRoleException(string message) : base(message)
        {
        }

        /// <summary>
        /// With message and inner exception
        /// </summary>
        /// <param name="message"></param>
        /// <param name="innerException"></param>
        public NotMemberOfAuthorizationRoleException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// For serialization
        /// </summary>
        /// <param name="serializationInfo"></param>
        /// <param name="context"></param>
        protected NotMemberOfAuthorizationRoleException(SerializationInfo serializationInfo,
                                                        StreamingContext context)
            : base(serializationInfo, context)
        {
        }
    }
}
