/*
 * Exception type for the alarm database handlers, offering the standard constructors: none, a
 * message, or a message plus an inner exception.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.Event.Server.DB.AlarmDbHandlers
{
    [Serializable]
    public class ReinitializeException : Exception
    {
        public ReinitializeException()
        {
        }

        public ReinitializeException(string message) : 
            base(message)
        {
        }

        public ReinitializeException(string message, Exception innerException) :
            base(message, innerException)
        {
        }

        /// <summary>
        /// Together with [Serializable], this constructor lets the exception be rebuilt after
        /// serialization.
        /// </summary>
        protected ReinitializeException(SerializationInfo info, StreamingContext context) :
            base(info, context)
        {
        }
    }
}
