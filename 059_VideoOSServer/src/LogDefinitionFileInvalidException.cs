/*
 * Signals an invalid log definition file, offering the usual exception constructors: none, a
 * message, a message with an inner exception, and serialization.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.Server
{
    [Serializable]
    public class LogDefinitionFileInvalidException : Exception
    {
        public LogDefinitionFileInvalidException()
        {
        }
        public LogDefinitionFileInvalidException(string message) : base(message)
        {
        }
        public LogDefinitionFileInvalidException(string message, Exception innerException) : base(message, innerException)
        {
        }
        /// <summary>
        /// Rebuilds a serialized instance, as the Serializable attribute needs.
        /// </summary>
        protected LogDefinitionFileInvalidException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
