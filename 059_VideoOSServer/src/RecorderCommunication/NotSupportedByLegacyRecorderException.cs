/*
 * Exception for operations that a legacy recorder cannot perform; it adds no data of its own, and
 * each constructor passes its arguments straight to the matching Exception constructor.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.Server.RecorderCommunication
{
    [Serializable()]
    public class NotSupportedByLegacyRecorderException : Exception
    {
        public NotSupportedByLegacyRecorderException() : base()
        {
        }

        public NotSupportedByLegacyRecorderException(String message)
            : base(message)
        {
        }

        public NotSupportedByLegacyRecorderException(String message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Deserialization constructor that goes with the Serializable attribute; only the base
        /// Exception state is restored.
        /// </summary>
        protected NotSupportedByLegacyRecorderException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
