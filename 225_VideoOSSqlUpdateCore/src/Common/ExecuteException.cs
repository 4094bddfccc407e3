/*
 * A plain Exception subtype carrying only a message and an optional inner exception. The protected
 * constructor lets [Serializable] rebuild it from SerializationInfo.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.SqlUpdate.Core.Common
{
    [Serializable]
    public class ExecuteException : Exception
    {
        public ExecuteException()
        {
        }

        public ExecuteException(string message) : base(message)
        {
        }

        public ExecuteException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected ExecuteException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
