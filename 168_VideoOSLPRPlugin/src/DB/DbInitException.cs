/*
 * Exception for database setup failures, with a Retry flag that tells the Init loop whether to
 * wait and try again or give up.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.LPR.Plugin.DB
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2237:MarkISerializableTypesWithSerializable")]
    public class DbInitException : Exception
    {
        /// <summary>
        /// Only the three-argument constructor sets this; the other constructors leave it false,
        /// which Init treats as fatal.
        /// </summary>
        public bool Retry { get; private set; }

        public DbInitException(bool retry, string message, Exception innerException) : base(message, innerException)
        {
            Retry = retry;
        }

        public DbInitException()
        {
        }

        public DbInitException(string message)
            : base(message)
        {
        }

        public DbInitException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected DbInitException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
    }
}
