/*
 * Defines an exception type with no members of its own; each constructor passes the message and
 * inner exception straight to Exception.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.Common.Integration.LicenseInfo
{
    [Serializable]
    public class InvalidFeatureParameterException : Exception, ISerializable
    {
        public InvalidFeatureParameterException()
        {
        }

        public InvalidFeatureParameterException(string message)
            : base(message)
        {
        }

        public InvalidFeatureParameterException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Rebuilds the exception during deserialization by forwarding only to the base class.
        /// </summary>
        protected InvalidFeatureParameterException(
            SerializationInfo info,
            StreamingContext context)
            : base(info, context)
        {
        }
    }
}
