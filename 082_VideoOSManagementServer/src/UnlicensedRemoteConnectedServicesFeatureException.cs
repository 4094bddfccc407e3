using System;
using System.Runtime.Serialization;

using VideoOS.Management.Server.Properties;
using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// This exception is thrown when the Remote Connected Services feature is attempted and the license does not detail any capability for this feature.
    /// </summary>
    [Serializable]
    public class UnlicensedRemoteConnectedServicesFeatureException : VmoServiceException
    {
        /// <summary>
        /// Default error code.
        /// </summary>
        protected override int ErrorCodeDefault
        {
            // This code is paired with VMO64021 in the parameterless constructor. Clients may
            // match on this number.
            get { return 64021; }
        }

        /// <summary>
        /// Initializes an new exception based on the VMO exception provided.
        /// </summary>
        public UnlicensedRemoteConnectedServicesFeatureException() : base(VmoResources.VMO64021) { }

        /// <summary>
        /// Special constructor for deserialization.
        /// </summary>
        protected UnlicensedRemoteConnectedServicesFeatureException(SerializationInfo info, StreamingContext context) : base(info, context) { }

        /// <summary>
        /// Initializes a new instance of <see cref="UnlicensedRemoteConnectedServicesFeatureException"/>.
        /// </summary>
        public UnlicensedRemoteConnectedServicesFeatureException(String message) : base(message) { }

        /// <summary>
        /// Initializes a new instance of <see cref="UnlicensedRemoteConnectedServicesFeatureException"/>.
        /// </summary>
        public UnlicensedRemoteConnectedServicesFeatureException(string message, Exception ex) : base(message, ex) { }
    }
}
