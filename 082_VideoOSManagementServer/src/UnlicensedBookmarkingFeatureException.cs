using System;
using System.Runtime.Serialization;

using VideoOS.Management.Server.Properties;
using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// This exception is thrown when the standard, manual bookmarking feature is attempted and the license does not detail any capability for this feature.
    /// </summary>
    [Serializable]
    public class UnlicensedBookmarkingFeatureException : VmoServiceException
    {
        /// <summary>
        /// Default error code.
        /// </summary>
        protected override int ErrorCodeDefault
        {
            // This type reports 64027, while its parameterless constructor takes its text from the
            // VMO64022 resource.
            get { return 64027; }
        }

        /// <summary>
        /// Initializes an new exception based on the VMO exception provided.
        /// </summary>
        public UnlicensedBookmarkingFeatureException() : base(VmoResources.VMO64022) { }

        /// <summary>
        /// Special constructor for deserialization.
        /// </summary>
        protected UnlicensedBookmarkingFeatureException(SerializationInfo info, StreamingContext context) : base(info, context) { }

        /// <summary>
        /// Initializes a new instance of <see cref="UnlicensedBookmarkingFeatureException"/>.
        /// </summary>
        public UnlicensedBookmarkingFeatureException(String message) : base(message) { }

        /// <summary>
        /// Initializes a new instance of <see cref="UnlicensedBookmarkingFeatureException"/>.
        /// </summary>
        public UnlicensedBookmarkingFeatureException(string message, Exception ex) : base(message, ex) { }
    }
}
