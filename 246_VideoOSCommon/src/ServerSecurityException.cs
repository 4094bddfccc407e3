/*
 * Security-problem exception deriving from ServerServiceException; its constructors only forward
 * to the base, which on deserialization restores the message and ErrorCode.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.Common
{
    /// <summary>
    /// Returned when a security-problem is detected
    /// </summary>
    [Serializable]
    public class ServerSecurityException : ServerServiceException
    {
        public ServerSecurityException()
        {
        }

        public ServerSecurityException(string message) : base(message)
        {
        }


        protected ServerSecurityException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }
    }
}
