/*
 * Declares a serializable exception with the usual four constructors: none, a message, a message
 * with an inner cause, and the serialization one.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.Failover.Service
{
    [Serializable]
    public class SecretInitializationException : Exception
    {
        public SecretInitializationException()
        {
        }

        public SecretInitializationException(string message)
            : base(message)
        {
        }

        public SecretInitializationException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Rebuilds the exception from serialized data, which the Serializable attribute needs to
        /// round-trip it.
        /// </summary>
        protected SecretInitializationException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
