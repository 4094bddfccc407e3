/*
 * Exception type with the standard constructors, marked serializable so that its message and inner
 * exception survive serialization.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.LPR.Common
{
    [Serializable]
    public class ExceptionDialogException : Exception
    {
        public ExceptionDialogException()
        {
        }

        public ExceptionDialogException(string message) : base(message)
        {
        }

        public ExceptionDialogException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Deserialization constructor; the base class restores the message and inner exception,
        /// and this type adds no fields of its own.
        /// </summary>
        protected ExceptionDialogException(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext)
        {
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
    }
}
