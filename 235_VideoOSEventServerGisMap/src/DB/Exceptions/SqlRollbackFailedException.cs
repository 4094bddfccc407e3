/*
 * Exception type for a failed SQL rollback. It has the standard constructors, including the
 * serialization one, so it can cross serialization boundaries.
 */
namespace VideoOS.EventServer.GisMap.DB.Exceptions
{
    using System;
    using System.Runtime.Serialization;

    [Serializable]
    public class SqlRollbackFailedException : Exception
    {
        public SqlRollbackFailedException() : base() { }

        public SqlRollbackFailedException(string message) : base(message) { }

        public SqlRollbackFailedException(string message, Exception innerException) :
            base(message, innerException)
        {

        }

        /// <summary>
        /// Used by the runtime when deserializing.
        /// </summary>
        protected SqlRollbackFailedException(SerializationInfo info, StreamingContext context) : base(info, context) { }

    }
}
