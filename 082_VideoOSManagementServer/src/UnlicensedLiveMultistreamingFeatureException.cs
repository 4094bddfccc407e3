using System;
using System.Runtime.Serialization;

using VideoOS.Management.Server.Properties;
using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// This exception is thrown when the Live Multicast feature is attempted and the license does not detail any capability for this feature.
    /// </summary>
    [Serializable]
    public class UnlicensedLiveMultistreamingFeatureException : VmoServiceException
    {
        /// <summary>
        /// Default error code.
        /// </summary>
        protected override int ErrorCodeDefault
        {
            // This code is paired with the VMO64015 message. Keep the number stable for clients
            // that match on it.
            get { return 64015; }
        }

        /// <summary>
        /// Initializes an new exception based on the VMO exception provided.
        /// </summary>
        public UnlicensedLiveMultistreamingFeatureException() : base(VmoResources.VMO64015) { }

        /// <summary>
        /// Special constructor for deserialization.
        /// </summary>
        protected UnlicensedLiveMultistreamingFeatureException(SerializationInfo info, StreamingContext context) : base(info, context) { }

        /// <summary>
        /// Initializes a new instance of <see cref="UnlicensedLiveMultistreamingFeatureException"/>.
        /// </summary>
        public UnlicensedLiveMultistreamingFeatureException(String message) : base(message) { }

        /// <summary>
        /// Initializes a new instance of <see cref="UnlicensedLiveMultistreamingFeatureException"/>.
        /// </summary>
        public UnlicensedLiveMultistreamingFeatureException(string message, Exception ex) : base(message, ex) { }
    }
}
