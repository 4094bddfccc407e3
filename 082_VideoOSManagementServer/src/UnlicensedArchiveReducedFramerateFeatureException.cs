using System;
using System.Runtime.Serialization;

using VideoOS.Management.Server.Properties;
using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// This exception is thrown when the 'Reduce Frame Rate on Archive' feature is attempted and the license does not contain the capability
    /// </summary>
    [Serializable]
    public class UnlicensedArchiveReducedFramerateFeatureException : VmoServiceException
    {
        /// <summary>
        /// Default error code.
        /// </summary>
        protected override int ErrorCodeDefault
        {
            // This code matches the VMO64010 message used by the parameterless constructor. Keep
            // the pair in step.
            get { return 64010; }
        }

        /// <summary>
        /// Initializes an new exception based on the VMO exception provided.
        /// </summary>
        public UnlicensedArchiveReducedFramerateFeatureException() : base(VmoResources.VMO64010) { }

        /// <summary>
        /// Special constructor for deserialization.
        /// </summary>
        protected UnlicensedArchiveReducedFramerateFeatureException(SerializationInfo info, StreamingContext context) : base(info, context) { }

        /// <summary>
        /// Initializes a new instance of <see cref="UnlicensedArchiveReducedFramerateFeatureException"/>.
        /// </summary>
        public UnlicensedArchiveReducedFramerateFeatureException(String message) : base(message) { }

        /// <summary>
        /// Initializes a new instance of <see cref="UnlicensedArchiveReducedFramerateFeatureException"/>.
        /// </summary>
        public UnlicensedArchiveReducedFramerateFeatureException(string message, Exception ex) : base(message, ex) { }
    }
}
