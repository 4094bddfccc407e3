/*
 * An exception type with the standard Exception constructors, for a service that is not
 * registered.
 */
using System;

namespace VideoOS.GisMapCommunication.Exceptions
{
    public class ServiceNotRegisteredException : Exception
    {
        public ServiceNotRegisteredException() { }

        public ServiceNotRegisteredException(string message) : base(message) { }

        public ServiceNotRegisteredException(string message, Exception innerException) : base(message, innerException) { }
    }
}
