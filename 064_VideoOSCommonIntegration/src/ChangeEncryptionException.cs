/*
 * A serializable exception that adds no data of its own, passing a message and optional inner
 * exception to the base Exception.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.Common.Integration
{
    [Serializable]
    public class ChangeEncryptionException : Exception
    {
        public ChangeEncryptionException() { }
        public ChangeEncryptionException(string message) : base(message) { }
        public ChangeEncryptionException(string message, Exception inner) : base(message, inner) { }

        /// <summary>
        /// Rebuilds the exception from serialized data, with the base constructor restoring its
        /// message and inner exception.
        /// </summary>
        protected ChangeEncryptionException(
            SerializationInfo info,
            StreamingContext context) : base(info, context) { }
    }
}
