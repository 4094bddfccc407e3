/*
 * Exception type signalling that communication has stopped; it adds no members and only passes the
 * standard message, inner-exception and serialization constructors through to Exception.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.Recorder
{
    [Serializable]
    public class CommunicationStoppedException : Exception
    {
        public CommunicationStoppedException()
        {
        }

        public CommunicationStoppedException(string message) : base(message)
        {
        }

        public CommunicationStoppedException(string message, Exception inner) : base(message, inner)
        {
        }

        protected CommunicationStoppedException(
          SerializationInfo info,
          StreamingContext context) : base(info, context)
        {
        }
    }
}
