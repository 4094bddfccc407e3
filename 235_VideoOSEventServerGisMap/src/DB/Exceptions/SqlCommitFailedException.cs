/*
 * Exception type for a failed SQL commit. It has the standard constructors, including the
 * serialization one, so it can cross serialization boundaries.
 */
namespace VideoOS.EventServer.GisMap.DB.Exceptions
{
    using System;
    using System.Runtime.Serialization;

    [Serializable]
    public class SqlCommitFailedException : Exception
    {
        public SqlCommitFailedException() : base() { }

        public SqlCommitFailedException(string message) : base(message) { }

        public SqlCommitFailedException(string message, Exception innerException) :
            base(message, innerException)
        {

        }

        /// <summary>
        /// Used by the runtime when deserializing.
        /// </summary>
        protected SqlCommitFailedException(SerializationInfo info, StreamingContext context) : base(info, context) { }

    }
}
