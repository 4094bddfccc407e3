/*
 * Active Directory access exception deriving from ServerServiceException; its constructors add no
 * state and forward to the base, so ErrorCode stays zero unless set afterwards.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.Common
{
    [Serializable]
    public class ActiveDirectoryAccessException : ServerServiceException
    {
        public ActiveDirectoryAccessException()
        {
        }

        public ActiveDirectoryAccessException(string message) : base(message)
        {
        }

        public ActiveDirectoryAccessException(string message, Exception ex) : base(message, ex)
        {
        }

        /// <summary>
        /// Deserialization path, where the base constructor restores the message and the ErrorCode
        /// entry.
        /// </summary>
        protected ActiveDirectoryAccessException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }
    }
}
