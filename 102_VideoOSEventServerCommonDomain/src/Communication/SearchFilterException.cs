/*
 * Exception type for search-filter errors, with the standard constructors and the serialization
 * hooks needed by the Serializable attribute.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.EventServer.Common.Domain.Communication
{
    [Serializable]
    public class SearchFilterException : Exception
    {
        public SearchFilterException()
        {
        }

        public SearchFilterException(string message) : base(message)
        {
        }

        public SearchFilterException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Needed so the serializer can rebuild the exception; it restores only what the base
        /// Exception stored.
        /// </summary>
        protected SearchFilterException(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext)
        {
        }

        /// <summary>
        /// Adds no fields of its own and defers entirely to the base class.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
    }
}
