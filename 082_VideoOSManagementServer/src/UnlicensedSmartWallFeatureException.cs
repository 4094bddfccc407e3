using System;
using System.Runtime.Serialization;

using VideoOS.Management.Server.Properties;
using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// This exception is thrown when SmartWall is attempted used and the license does not detail any capability for this feature.
    /// </summary>
    [Serializable]
    public class UnlicensedSmartWallFeatureException : VmoServiceException
    {
        /// <summary>
        /// Default error code.
        /// </summary>
        protected override int ErrorCodeDefault
        {
            // This code is paired with the VMO64024 message. Clients may rely on the number, so it
            // should stay stable.
            get { return 64024; }
        }

        /// <summary>
        /// Initializes an new exception based on the VMO exception provided.
        /// </summary>
        public UnlicensedSmartWallFeatureException() : base(VmoResources.VMO64024) { }

        /// <summary>
        /// Special constructor for deserialization.
        /// </summary>
        protected UnlicensedSmartWallFeatureException(SerializationInfo info, StreamingContext context) : base(info, context) { }

        /// <summary>
        /// Initializes a new instance of <see cref="UnlicensedSmartWallFeatureException"/>.
        /// </summary>
        public UnlicensedSmartWallFeatureException(String message) : base(message) { }

        /// <summary>
        /// Initializes a new instance of <see cref="UnlicensedSmartWallFeatureException"/>.
        /// </summary>
        public UnlicensedSmartWallFeatureException(string message, Exception ex) : base(message, ex) { }
    }
}
