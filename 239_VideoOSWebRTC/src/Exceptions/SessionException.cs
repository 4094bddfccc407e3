/*
 * Exception type carrying a message and, through its second constructor, an optional inner cause.
 */
using System;

namespace VideoOS.WebRTC.Exceptions
{
    internal sealed class SessionException : Exception
    {
        public SessionException(string message) : base(message) { }
        public SessionException(string message, Exception innerException) : base(message, innerException) { }
    }
}
