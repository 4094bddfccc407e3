using System;
using System.Runtime.Serialization;

using VideoOS.Management.Server.Properties;
using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// This exception is thrown when attempting to configure security based ptz priority.
    /// </summary>
    [Serializable]
    public class UnlicensedSecurityPtzPriorityFeatureException : VmoServiceException
    {
        /// <summary>
        /// Default error code.
        /// </summary>
        protected override int ErrorCodeDefault
        {
            // This code is paired with VMO64033 in the parameterless constructor. The number must
            // stay stable.
            get { return 64033; }
        }

        /// <summary>
        /// Initializes an new exception based on the VMO exception provided.
        /// </summary>
        public UnlicensedSecurityPtzPriorityFeatureException() : base(VmoResources.VMO64033) { }

        /// <summary>
        /// Special constructor for deserialization.
        /// </summary>
        protected UnlicensedSecurityPtzPriorityFeatureException(SerializationInfo info, StreamingContext context) : base(info, context) { }

        /// <summary>
        /// Initializes a new instance of <see cref="UnlicensedSecurityPtzPriorityFeatureException"/>.
        /// </summary>
        public UnlicensedSecurityPtzPriorityFeatureException(String message) : base(message) { }

        /// <summary>
        /// Initializes a new instance of <see cref="UnlicensedSecurityPtzPriorityFeatureException"/>.
        /// </summary>
        public UnlicensedSecurityPtzPriorityFeatureException(string message, Exception ex) : base(message, ex) { }
    }
}
