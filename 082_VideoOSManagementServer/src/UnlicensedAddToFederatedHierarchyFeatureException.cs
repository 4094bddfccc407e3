using System;
using System.Runtime.Serialization;

using VideoOS.Management.Server.Properties;
using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// This exception is thrown when attempting to make a site not part of the federated hierarchy a child of a site already in the federated hierarchy - and the license doesn't support parent sites.
    /// </summary>
    [Serializable]
    public class UnlicensedAddToFederatedHierarchyFeatureException : VmoServiceException
    {
        /// <summary>
        /// Default error code.
        /// </summary>
        protected override int ErrorCodeDefault
        {
            // This code is paired with VMO64035. It is distinct from the federated sites code
            // 64013, so clients can tell the two cases apart.
            get { return 64035; }
        }

        /// <summary>
        /// Initializes an new exception based on the VMO exception provided.
        /// </summary>
        public UnlicensedAddToFederatedHierarchyFeatureException() : base(VmoResources.VMO64035) { }

        /// <summary>
        /// Special constructor for deserialization.
        /// </summary>
        protected UnlicensedAddToFederatedHierarchyFeatureException(SerializationInfo info, StreamingContext context) : base(info, context) { }

        /// <summary>
        /// Initializes a new instance of <see cref="UnlicensedAddToFederatedHierarchyFeatureException"/>.
        /// </summary>
        public UnlicensedAddToFederatedHierarchyFeatureException(String message) : base(message) { }

        /// <summary>
        /// Initializes a new instance of <see cref="UnlicensedAddToFederatedHierarchyFeatureException"/>.
        /// </summary>
        public UnlicensedAddToFederatedHierarchyFeatureException(string message, Exception ex) : base(message, ex) { }
    }
}
