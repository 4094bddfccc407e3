/*
 * Defines an exception for a script that is not valid; like the other exception types here, it
 * adds no fields and forwards a message, an inner exception or serialized state to Exception.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.SqlUpdate.Core.Scripts
{
    [Serializable]
    public class InvalidScriptException : Exception
    {
        public InvalidScriptException()
        {
        }

        public InvalidScriptException(string message) : base(message)
        {
        }

        public InvalidScriptException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected InvalidScriptException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
