/*
 * A ServiceChannelException subtype with no added members, so catch blocks for
 * ServiceChannelException also catch it. It is Serializable, and each of its four constructors
 * forwards to the base, including the protected deserialization one.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.Server.ServiceChannel
{
    [Serializable]
    public class ServiceNotRegisteredException : ServiceChannelException
    {
        public ServiceNotRegisteredException()
        {
        }

        public ServiceNotRegisteredException(string message)
            : base(message)
        {
        }

        public ServiceNotRegisteredException(string message, Exception inner)
            : base(message, inner)
        {
        }

        protected ServiceNotRegisteredException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
