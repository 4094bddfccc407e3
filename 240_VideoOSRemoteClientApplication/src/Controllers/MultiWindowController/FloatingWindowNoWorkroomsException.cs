/*
 * Exception type with the three standard constructors; it adds no data or behaviour beyond the
 * base Exception.
 */
using System;

namespace VideoOS.RemoteClient.Application.Controllers.MultiWindowController
{
    public class FloatingWindowNoWorkroomsException : Exception
    {
        public FloatingWindowNoWorkroomsException() { }
        public FloatingWindowNoWorkroomsException(string message) : base(message) { }
        public FloatingWindowNoWorkroomsException(string message, Exception innerException) : base(message, innerException) { }
    }
}
