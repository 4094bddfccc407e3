/*
 * A serializable exception type with the usual constructors: none, a message, or a message and an
 * inner exception.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.Recorder
{
    [Serializable]
    public class RecorderHangOnShutdownException : Exception
    {
        public RecorderHangOnShutdownException()
        {
        }

        public RecorderHangOnShutdownException(string message)
            : base(message)
        {
        }

        public RecorderHangOnShutdownException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Rebuilds an instance from serialized data when the exception is deserialized.
        /// </summary>
        protected RecorderHangOnShutdownException(
            SerializationInfo info,
            StreamingContext context) : base(info, context)
        {
        }
    }
}
