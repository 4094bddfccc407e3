/*
 * Exception for rejected smart search requests, such as invalid masks, unknown or unsuitable
 * devices, or asking for a result too early.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.Recorder
{
    [Serializable()]
    public class SmartSearchException : Exception
    {
        public SmartSearchException() : base() { }
        public SmartSearchException(string message) : base(message) { }
        public SmartSearchException(string message, System.Exception inner) : base(message, inner) { }
        protected SmartSearchException(SerializationInfo info,
        StreamingContext context) : base(info, context) { }
    }
}
