/*
 * Declares a serializable VmoException subtype with no extra state; each of its four constructors
 * passes its arguments straight to the base, so callers can only tell it apart by type.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.Management.Client
{
    /// <summary>
    /// Represents <see cref="VmoException"/> raised by Management API. 
    /// </summary>
    /// <seealso cref="VmoException"/>
    [Serializable]
    public class VmoUnauthorizedAccessException : VmoException
    {
        public VmoUnauthorizedAccessException()
        {
        }

        public VmoUnauthorizedAccessException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Keeps innerException so the wrapped underlying failure stays visible to callers.
        /// </summary>
        public VmoUnauthorizedAccessException(string message, Exception innerException) :
            base(message, innerException)
        {
        }

        protected VmoUnauthorizedAccessException(SerializationInfo serializationInfo,
                                                        StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }
    }
}
