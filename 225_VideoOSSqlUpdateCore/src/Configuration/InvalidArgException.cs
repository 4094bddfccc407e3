/*
 * Exception subtype with only the usual constructors. AppConfigProvider and LogLevelArgumentParser
 * create it with a message for rejected arguments.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.SqlUpdate.Core.Configuration
{
    [Serializable]
    public class InvalidArgException : Exception
    {
        public InvalidArgException()
        {
        }

        public InvalidArgException(string message) : base(message)
        {
        }

        public InvalidArgException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Serialization constructor that the [Serializable] attribute relies on to rebuild the
        /// exception.
        /// </summary>
        protected InvalidArgException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
