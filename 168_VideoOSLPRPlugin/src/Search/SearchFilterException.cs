/*
 * Raised when a search filter cannot be turned into query text, such as a nested group with
 * nothing in it, and keeps the standard exception constructors, including the serialization one.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.LPR.Plugin.Search
{
    [Serializable]
    public class SearchFilterException : Exception
    {
        public SearchFilterException()
        {
        }

        public SearchFilterException(string message)
            : base(message)
        {
        }

        public SearchFilterException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected SearchFilterException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }

        /// <summary>
        /// Adds nothing beyond the base data, since the class holds no fields of its own.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
    }
}
