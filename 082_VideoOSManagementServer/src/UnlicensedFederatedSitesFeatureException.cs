using System;
using System.Runtime.Serialization;

using VideoOS.Management.Server.Properties;
using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// This exception is thrown when the Federated Site feature is attempted and the license does not support parent sites.
    /// </summary>
    [Serializable]
    public class UnlicensedFederatedSitesFeatureException : VmoServiceException
    {
        /// <summary>
        /// Default error code.
        /// </summary>
        protected override int ErrorCodeDefault
        {
            // This code is paired with the VMO64013 resource. Callers may switch on this number,
            // so it must stay stable.
            get { return 64013; }
        }

        /// <summary>
        /// Initializes an new exception based on the VMO exception provided.
        /// </summary>
        public UnlicensedFederatedSitesFeatureException() : base(VmoResources.VMO64013) { }

        /// <summary>
        /// Special constructor for deserialization.
        /// </summary>
        protected UnlicensedFederatedSitesFeatureException(SerializationInfo info, StreamingContext context) : base(info, context) { }

        /// <summary>
        /// Initializes a new instance of <see cref="UnlicensedFederatedSitesFeatureException"/>.
        /// </summary>
        public UnlicensedFederatedSitesFeatureException(String message) : base(message) { }

        /// <summary>
        /// Initializes a new instance of <see cref="UnlicensedFederatedSitesFeatureException"/>.
        /// </summary>
        public UnlicensedFederatedSitesFeatureException(string message, Exception ex) : base(message, ex) { }
    }
}
