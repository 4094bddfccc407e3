/*
 * Declares two serializable exception types for the database utilities. DatabaseRetryException
 * derives directly from Exception, while UnknownSourceDatabaseException extends DatabaseException,
 * and both offer the usual four constructors.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.Utilities.Database
{
    [Serializable]
    public class DatabaseRetryException : Exception
    {
        public DatabaseRetryException()
        {
        }

        public DatabaseRetryException(string message)
            : base(message)
        {
        }

        public DatabaseRetryException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Used when the exception is deserialized, to rebuild it from SerializationInfo; together
        /// with the Serializable attribute, it lets the exception cross serialization boundaries.
        /// </summary>
        protected DatabaseRetryException(
            SerializationInfo serializationInfo,
            StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }
    }

    [Serializable]
    public class UnknownSourceDatabaseException : DatabaseException
    {
        public UnknownSourceDatabaseException()
        {
        }

        public UnknownSourceDatabaseException(string message)
            : base(message)
        {
        }

        public UnknownSourceDatabaseException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected UnknownSourceDatabaseException(
            SerializationInfo serializationInfo,
            StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }
    }
}
