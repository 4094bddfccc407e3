/*
 * Defines a serializable exception for a resource that is not found, with the usual empty, message
 * and message-plus-inner-exception constructors, each passing its arguments on to Exception.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace VideoOS.Platform.Proxy.RestApi
{
    [Serializable]
    [ExcludeFromCodeCoverage]
    public class ResourceNotFoundException : Exception
    {
        public ResourceNotFoundException() { }

        public ResourceNotFoundException(string message) : base(message) { }

        public ResourceNotFoundException(string message, Exception innerException) : base(message, innerException) { }

        protected ResourceNotFoundException(SerializationInfo info, StreamingContext context) { }
    }
}
