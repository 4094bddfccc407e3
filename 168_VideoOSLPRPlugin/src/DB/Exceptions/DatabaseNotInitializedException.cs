/*
 * Exception type for a database that is not initialized, providing the usual constructor set,
 * including the protected serialization one.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.LPR.Plugin.DB.Exceptions
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2237:MarkISerializableTypesWithSerializable")]
    public class DatabaseNotInitializedException : Exception
    {
        public DatabaseNotInitializedException() : base()
        {
        }

        public DatabaseNotInitializedException(String message) : base(message)
        {
        }

        public DatabaseNotInitializedException(String message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Used when the exception is deserialized; it only forwards to the base constructor.
        /// </summary>
        protected DatabaseNotInitializedException(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext)
        {
        }
    }
}
