using System;
using System.Runtime.Serialization;

namespace VideoOS.Management.Common
{
    /// <summary>
    /// Thrown when the connection to the database cannot be opened.
    /// </summary>
    [Serializable]
    public class DatabaseConnectionException : Exception
    {
        public DatabaseConnectionException(string message, Exception innerException) : base(message, innerException) { }

        protected DatabaseConnectionException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
