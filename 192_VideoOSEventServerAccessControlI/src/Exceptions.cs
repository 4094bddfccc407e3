/*
 * Defines two serializable exception types, one for failed credential holder updates and one for
 * failed connection state registration. Each has the standard constructor set, including the
 * protected serialization constructor. Neither adds fields, so GetObjectData only passes through
 * to the base class.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.EventServer.AccessControl.Infrastructure.Repository
{
    [Serializable]
    public class CredentialHolderUpdateException : Exception
    {
        public CredentialHolderUpdateException()
        {
        }

        public CredentialHolderUpdateException(string message)
            : base(message)
        {
        }

        public CredentialHolderUpdateException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Needed for binary deserialization of the exception; it restores only the base Exception
        /// data.
        /// </summary>
        protected CredentialHolderUpdateException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }

        /// <summary>
        /// Adds nothing to the serialized data; any field added to this class must also be written
        /// here and read back in the serialization constructor.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
    }

    [Serializable]
    public class ConnectionStateRegistrationException : Exception
    {
        public ConnectionStateRegistrationException()
        {
        }

        public ConnectionStateRegistrationException(string message)
            : base(message)
        {
        }

        public ConnectionStateRegistrationException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected ConnectionStateRegistrationException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }

        /// <summary>
        /// Same pass-through as the credential holder exception; no extra state is serialized.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
    }
}
