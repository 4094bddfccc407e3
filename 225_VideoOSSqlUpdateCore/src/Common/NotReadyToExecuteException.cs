/*
 * A plain Exception subtype with the usual message, inner-exception and serialization
 * constructors.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.SqlUpdate.Core.Common
{
    [Serializable]
    public class NotReadyToExecuteException : Exception
    {
        public NotReadyToExecuteException()
        {
        }

        public NotReadyToExecuteException(string message) : base(message)
        {
        }

        public NotReadyToExecuteException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Required so the [Serializable] attribute can rebuild the exception from
        /// SerializationInfo.
        /// </summary>
        protected NotReadyToExecuteException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
