using System;
using System.Runtime.Serialization;

using VideoOS.Management.Server.Properties;
using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// This exception is thrown when attempting to create Users, Roles and grant them time-based capabilities.
    /// </summary>
    [Serializable]
    public class UnlicensedTimeControlledAccessRightsFeatureException : VmoServiceException
    {
        /// <summary>
        /// Default error code.
        /// </summary>
        protected override int ErrorCodeDefault
        {
            // This code is paired with VMO64011, which is the text used by the parameterless
            // constructor.
            get { return 64011; }
        }

        /// <summary>
        /// Initializes an new exception based on the VMO exception provided.
        /// </summary>
        public UnlicensedTimeControlledAccessRightsFeatureException() : base(VmoResources.VMO64011) { }

        /// <summary>
        /// Special constructor for deserialization.
        /// </summary>
        protected UnlicensedTimeControlledAccessRightsFeatureException(SerializationInfo info, StreamingContext context) : base(info, context) { }

        /// <summary>
        /// Initializes a new instance of <see cref="UnlicensedTimeControlledAccessRightsFeatureException"/>.
        /// </summary>
        public UnlicensedTimeControlledAccessRightsFeatureException(String message) : base(message) { }

        /// <summary>
        /// Initializes a new instance of <see cref="UnlicensedTimeControlledAccessRightsFeatureException"/>.
        /// </summary>
        public UnlicensedTimeControlledAccessRightsFeatureException(string message, Exception ex) : base(message, ex) { }
    }
}
