using System;

namespace VideoOS.Recorder.WebServer
{
    /// <summary>
    /// Marked serializable and given the serialization constructor so it can cross remoting
    /// boundaries.
    /// </summary>
    [Serializable()]
    public class SslInitializationException : Exception
    {
        public SslInitializationException() : base() { }
        public SslInitializationException(string message) : base(message) { }
        public SslInitializationException(string message, System.Exception inner) : base(message, inner) { }

        // A constructor is needed for serialization when an
        // exception propagates from a remoting server to the client. 
        protected SslInitializationException(System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
            : base(info, context) { }
    }

}
