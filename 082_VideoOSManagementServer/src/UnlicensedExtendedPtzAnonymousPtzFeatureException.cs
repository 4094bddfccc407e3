using System;
using System.Runtime.Serialization;

using VideoOS.Management.Server.Properties;
using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// This exception is thrown when Extended PTZ with Anonymous PTZ is attempted on recordings and the license does not contain the capability
    /// </summary>
    [Serializable]
    public class UnlicensedExtendedPtzAnonymousPtzFeatureException : VmoServiceException
    {
        /// <summary>
        /// Default error code.
        /// </summary>
        protected override int ErrorCodeDefault
        {
            // This code is paired with VMO64037. Anonymous PTZ has its own number, separate from
            // locked presets, which use 64038.
            get { return 64037; }
        }

        /// <summary>
        /// Initializes an new exception based on the VMO exception provided.
        /// </summary>
        public UnlicensedExtendedPtzAnonymousPtzFeatureException() : base(VmoResources.VMO64037) { }

        /// <summary>
        /// Special constructor for deserialization.
        /// </summary>
        protected UnlicensedExtendedPtzAnonymousPtzFeatureException(SerializationInfo info, StreamingContext context) : base(info, context) { }

        /// <summary>
        /// Initializes a new instance of <see cref="UnlicensedExtendedPtzAnonymousPtzFeatureException"/>.
        /// </summary>
        public UnlicensedExtendedPtzAnonymousPtzFeatureException(String message) : base(message) { }

        /// <summary>
        /// Initializes a new instance of <see cref="UnlicensedExtendedPtzAnonymousPtzFeatureException"/>.
        /// </summary>
        public UnlicensedExtendedPtzAnonymousPtzFeatureException(string message, Exception ex) : base(message, ex) { }
    }
}
