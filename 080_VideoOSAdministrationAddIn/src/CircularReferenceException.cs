/*
 * Exception with the four standard constructors, including the protected serialization
 * constructor, so it can be raised with or without a message or inner exception.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.Administration.AddIn
{
    [Serializable]
    public class CircularReferenceException : Exception
    {
        public CircularReferenceException() { }
        public CircularReferenceException(string message) : base(message) { }
        public CircularReferenceException(string message, Exception innerException) : base(message, innerException) { }
        protected CircularReferenceException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
