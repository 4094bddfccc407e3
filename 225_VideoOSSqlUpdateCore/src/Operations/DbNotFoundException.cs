/*
 * Defines an exception for a database that cannot be found; it adds no fields and only passes a
 * message, an inner exception or serialized state through to Exception.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.SqlUpdate.Core.Operations
{
    [Serializable]
    public class DbNotFoundException : Exception
    {
        public DbNotFoundException()
        {
        }

        public DbNotFoundException(string message) : base(message)
        {
        }

        public DbNotFoundException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected DbNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
