using System;
using System.Runtime.Serialization;

namespace VideoOS.Server.RecorderCommunication
{
    /// <summary>
    /// Serializable, together with the protected serialization constructor below, lets this
    /// exception cross a remoting or serialization boundary instead of failing on the way out.
    /// </summary>
    [Serializable()]
    public class RecorderNotFoundException : Exception
    {
        /// <summary>
        /// These three constructors follow the standard Exception pattern, so callers can throw
        /// with no message, with a message, or wrapping an inner exception.
        /// </summary>
        public RecorderNotFoundException() : base() { }
        public RecorderNotFoundException(string message) : base(message) { }
        public RecorderNotFoundException(string message, System.Exception inner) : base(message, inner) { }

        // A constructor is needed for serialization when an
        // exception propagates from a remoting server to the client.
        protected RecorderNotFoundException(SerializationInfo info,
        StreamingContext context) : base(info, context) { }
    }
}
