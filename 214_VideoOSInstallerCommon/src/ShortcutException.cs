/*
 * Exception type with the standard four constructors, carrying only a message and an optional
 * inner exception.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.Installer.Common
{
    [Serializable]
    public class ShortcutException : Exception
    {
        public ShortcutException()
        {
        }

        public ShortcutException(string message)
            : base(message)
        {
        }

        public ShortcutException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Called by the runtime when a serialized instance is rebuilt, as [Serializable]
        /// exceptions need.
        /// </summary>
        protected ShortcutException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
