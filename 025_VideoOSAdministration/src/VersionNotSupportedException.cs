/*
 * Exception for a version that is not supported, with the usual constructors for a message and an
 * inner exception.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.Administration
{
    [Serializable]
    public class VersionNotSupportedException : Exception
    {
        public VersionNotSupportedException()
        {        
        }

        public VersionNotSupportedException(string message) :
            base(message)
        {
        }

        public VersionNotSupportedException(string message, Exception inner) :
            base(message, inner)
        {
        }

        /// <summary>
        /// Rebuilds the exception from serialized data, which the Serializable attribute relies on.
        /// </summary>
        protected VersionNotSupportedException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
