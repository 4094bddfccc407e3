/*
 * Exception type that carries a message and an optional inner exception, with the protected
 * serialization constructor that lets a Serializable exception be rebuilt when serialized.
 */
using System;

namespace VideoOS.Common.CommandApi
{
    [Serializable]
    public class InvalidImageServerDocumentException : Exception
    {
        public InvalidImageServerDocumentException()
        { }

        public InvalidImageServerDocumentException(string message) : base(message)
        { }

        public InvalidImageServerDocumentException(string message, Exception inner) : base(message, inner)
        { }

        protected InvalidImageServerDocumentException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        { }
    }
}
