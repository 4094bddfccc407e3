using System;
using System.Runtime.Serialization;

namespace VideoOS.Management.Client
{
    /// <summary>
    /// An exception thrown in cases where a security object could not be found.
    /// </summary>
    [Serializable]
    public class IdentityNotFoundException : VmoException
    {
        /// <summary>
        /// Initializes a new instance of the IdentityNotFoundException class with the default properties.
        /// </summary>
        public IdentityNotFoundException() : 
            base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the IdentityNotFoundException class with a specified error message.
        /// </summary>
        /// <param name="message">The message that describes the error</param>
        public IdentityNotFoundException(string message) : 
            base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the IdentityNotFoundException class with a specified error message and a
        /// reference to the inner exception that is the cause of this exception.
        /// </summary>
        /// <param name="message">The message that describes the error</param>
        /// <param name="inner">he exception that is the cause of the current exception</param>
        public IdentityNotFoundException(string message, Exception inner) : 
            base(message, inner)
        {
        }

        /// <summary>
        /// Initializes a new instance of the IdentityNotFoundException class with serialized data.
        /// </summary>
        /// <param name="info">The SerializationInfo that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The StreamingContext that contains contextual information about the source or destination.</param>
        protected IdentityNotFoundException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
