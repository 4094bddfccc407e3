using System;
using System.Runtime.Serialization;

using VideoOS.Management.Server.Properties;
using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// This exception is thrown when locked preset is attempted on recordings and the license does not contain the capability
    /// </summary>
    [Serializable]
    public class UnlicensedExtendedPtzLockedPresetFeatureException : VmoServiceException
    {
        /// <summary>
        /// Default error code.
        /// </summary>
        protected override int ErrorCodeDefault
        {
            // This code is paired with the VMO64038 resource. Clients may match on the number, so
            // it should not be changed.
            get { return 64038; }
        }

        /// <summary>
        /// Initializes an new exception based on the VMO exception provided.
        /// </summary>
        public UnlicensedExtendedPtzLockedPresetFeatureException() : base(VmoResources.VMO64038) { }

        /// <summary>
        /// Special constructor for deserialization.
        /// </summary>
        protected UnlicensedExtendedPtzLockedPresetFeatureException(SerializationInfo info, StreamingContext context) : base(info, context) { }

        /// <summary>
        /// Initializes a new instance of <see cref="UnlicensedExtendedPtzLockedPresetFeatureException"/>.
        /// </summary>
        public UnlicensedExtendedPtzLockedPresetFeatureException(String message) : base(message) { }

        /// <summary>
        /// Initializes a new instance of <see cref="UnlicensedExtendedPtzLockedPresetFeatureException"/>.
        /// </summary>
        public UnlicensedExtendedPtzLockedPresetFeatureException(string message, Exception ex) : base(message, ex) { }
    }
}
