/*
 * An exception type with the three standard Exception constructors, for a security mode that is
 * not supported.
 */
using System;

namespace VideoOS.GisMapCommunication.Exceptions
{
    public class SecurityModeNotSupportedException : Exception
    {
        public SecurityModeNotSupportedException() { }

        public SecurityModeNotSupportedException(string message) : base(message) { }

        public SecurityModeNotSupportedException(string message, Exception innerException) : base(message, innerException) { }
    }
}
