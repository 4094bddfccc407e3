/*
 * Exception type for failed task xml parsing, with the four usual Exception constructors, each
 * passing its arguments straight to the base class.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.Common.Integration.Command
{
    /// <summary>
    /// Thrown when task xml parsing fails.
    /// </summary>
    [Serializable]
    public class InvalidTaskXmlException : Exception
    {
        public InvalidTaskXmlException()
        {
        }

        public InvalidTaskXmlException(string message) : base(message)
        {
        }

        public InvalidTaskXmlException(string message, Exception inner) : base(message, inner)
        {
        }

        /// <summary>
        /// This constructor lets the [Serializable] exception be rebuilt from SerializationInfo
        /// when it is deserialized, for example across a process boundary.
        /// </summary>
        protected InvalidTaskXmlException(SerializationInfo info, StreamingContext context) 
            : base(info, context)
        {
        }
    }
}
