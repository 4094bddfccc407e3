/*
 * Exception type with the standard constructor set, including the serialization constructor, so it
 * can carry a message and an inner exception and be serialized.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.Event.Server.DB.AlarmDbHandlers
{
    [Serializable]
    public class CredentialHolderUpdateException : Exception
    {
        public CredentialHolderUpdateException() { }

        public CredentialHolderUpdateException(string message) : base(message) { }

        public CredentialHolderUpdateException(string message, Exception innerException) : base(message, innerException) { }

        /// <summary>
        /// Used by the runtime when deserializing; the type has no fields of its own, so the base
        /// class restores everything.
        /// </summary>
        protected CredentialHolderUpdateException(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext) { }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
    }
}
