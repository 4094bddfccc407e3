/*
 * Exception type that adds no state of its own; its three constructors (none, message, message
 * with inner exception) pass straight to the matching System.Exception constructors.
 */
using System;
using VideoOS.Platform;
using VideoOS.Event.PlatformPlugin.ConfigurationClient;


namespace VideoOS.Event.PlatformPlugin.Shared.AlarmClient
{
    public class ServiceNotRegisteredException : Exception
    {
        public ServiceNotRegisteredException()
            : base()
        {
        }

        public ServiceNotRegisteredException(String message)
            : base(message)
        {
        }

        public ServiceNotRegisteredException(String message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
