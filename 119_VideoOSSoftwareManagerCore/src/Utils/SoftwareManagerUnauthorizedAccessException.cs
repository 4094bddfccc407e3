/*
 * Wraps an access-denied failure in the Software Manager exception hierarchy, so a handler for the
 * base type catches it too. The underlying exception can be kept through the inner-exception
 * constructor, and the protected constructor supports deserialization.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.SoftwareManager.Core.Utils
{
    /// <summary>
    /// A wrapper exception for <see cref="UnauthorizedAccessException"/>.
    /// </summary>
    [Serializable]
    public class SoftwareManagerUnauthorizedAccessException : SoftwareManagerException
    {
        public SoftwareManagerUnauthorizedAccessException() { }

        public SoftwareManagerUnauthorizedAccessException(string message) : base(message) { }

        public SoftwareManagerUnauthorizedAccessException(string message, Exception innerException) : base(message, innerException) { }

        protected SoftwareManagerUnauthorizedAccessException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
