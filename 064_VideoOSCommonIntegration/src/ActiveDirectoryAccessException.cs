using System;
using System.Runtime.Serialization;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Thrown if exceptions during access to ActiveDirectory
    /// </summary>
    [Serializable]
    public class ActiveDirectoryAccessException : ServerServiceException
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public ActiveDirectoryAccessException()
        {
        }

        /// <summary>
        /// Initializes an instance of ActiveDirectoryAccessException with a message.
        /// </summary>
        /// <param name="message"></param>
        public ActiveDirectoryAccessException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes an instance of ActiveDirectoryAccessException with a message and an inner exception.
        /// </summary>
        /// <param name="message"></param>
        /// <param name="ex"></param>
        public ActiveDirectoryAccessException(string message, Exception ex)
            : base(message, ex)
        {
        }

        /// <summary>
        /// Initializes an instance of ActiveDirectoryAccessException with serializable objects.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected ActiveDirectoryAccessException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
