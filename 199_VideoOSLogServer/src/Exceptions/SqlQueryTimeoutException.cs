/*
 * Serializable exception for a query that ran out of time, as distinct from a connection timeout.
 * It carries a message and an optional inner exception, and the protected constructor lets it be
 * rebuilt from serialized data.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.LogServer.Exceptions
{
    /// <summary>
    /// Signifies a query timeout, disregarding connection timeout.
    /// </summary>
    [Serializable]
    public class SqlQueryTimeoutException : Exception
    {
        public SqlQueryTimeoutException()
        {
        }

        public SqlQueryTimeoutException(string message)
            : base(message)
        {
        }

        public SqlQueryTimeoutException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected SqlQueryTimeoutException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
