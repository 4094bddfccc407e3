/*
 * A serializable exception type for update errors, with the standard message, inner-exception and
 * serialization constructors.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.SqlUpdate.Core.Common
{
    [Serializable]
    public class SqlUpdateException : Exception
    {
        public SqlUpdateException()
        {
        }

        public SqlUpdateException(string message)
            : base(message)
        {
        }

        public SqlUpdateException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Called when an instance is deserialized, which the Serializable attribute relies on.
        /// </summary>
        protected SqlUpdateException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
