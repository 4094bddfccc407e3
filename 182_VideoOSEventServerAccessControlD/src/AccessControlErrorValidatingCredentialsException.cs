/*
 * Exception type for credential validation errors. It has the standard constructors, plus the
 * protected serialization constructor that a [Serializable] exception needs to be rebuilt after
 * serialization.
 */
namespace VideoOS.EventServer.AccessControl
{
    using System;
    using System.Runtime.Serialization;

    [Serializable]
    public class AccessControlErrorValidatingCredentialsException : Exception
    {
        public AccessControlErrorValidatingCredentialsException() { }
        public AccessControlErrorValidatingCredentialsException(string message) : base(message) { }
        public AccessControlErrorValidatingCredentialsException(string message, Exception innerException) : base(message, innerException) { }
        protected AccessControlErrorValidatingCredentialsException(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext) { }
        /// <summary>
        /// The type adds no fields of its own, so this override only delegates to the base and
        /// changes nothing in what is serialized.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
    }
}
