/*
 * Signals that received data could not be turned into a message; WebSocketConnection's read loop
 * logs it and keeps reading. It has the usual four exception constructors, including the
 * serialization one.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.Common.WebSockets
{
    [Serializable]
    public class WebSocketReaderException : Exception
    {
        public WebSocketReaderException()
        {

        }

        public WebSocketReaderException(string message)
            : base(message)
        {

        }

        public WebSocketReaderException(string message, Exception innerException)
            : base(message, innerException)
        {

        }

        protected WebSocketReaderException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {

        }
    }
}
