using System;
using System.Runtime.Serialization;

namespace VideoOS.LogServer.Exceptions
{
    /// <summary>
    /// Exception thrown when the query session could not be found in the cache.
    /// </summary>
    [Serializable]
    public class UnknownQuerySessionException : Exception
    {
        public UnknownQuerySessionException()
        {
        }

        public UnknownQuerySessionException(string message)
           : base(message)
        {
        }

        public UnknownQuerySessionException(string message, Exception innerException)
           : base(message, innerException)
        {
        }

        /// <summary>
        /// Serialization constructor, needed so the exception can be rebuilt after crossing a
        /// serialization boundary.
        /// </summary>
        protected UnknownQuerySessionException(SerializationInfo info, StreamingContext context)
           : base(info, context)
        {
        }
    }
}
