/*
 * Serializable exception for a log line type that does not match the kind of log a reader handles;
 * the typed readers throw it from their fetch override before any query runs.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.LogServer.Exceptions
{
    /// <summary>
    /// Exception thrown when invalid log type was passed to reader.
    /// </summary>
    [Serializable]
    public class InvalidLogTypeException : Exception
    {
        public InvalidLogTypeException()
        {
        }

        public InvalidLogTypeException(string message)
            : base(message)
        {
        }

        public InvalidLogTypeException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected InvalidLogTypeException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
