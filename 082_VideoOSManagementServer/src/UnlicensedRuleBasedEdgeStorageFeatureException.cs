using System;
using System.Runtime.Serialization;

using VideoOS.Management.Server.Properties;
using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// This exception is thrown when attempting to configure rule based retrieval from edge.
    /// </summary>
    [Serializable]
    public class UnlicensedRuleBasedEdgeStorageFeatureException : VmoServiceException
    {
        /// <summary>
        /// Default error code.
        /// </summary>
        protected override int ErrorCodeDefault
        {
            // This code is paired with VMO64031. Rule-based edge retrieval uses its own number,
            // separate from edge storage, which uses 64030.
            get { return 64031; }
        }

        /// <summary>
        /// Initializes an new exception based on the VMO exception provided.
        /// </summary>
        public UnlicensedRuleBasedEdgeStorageFeatureException() : base(VmoResources.VMO64031) { }

        /// <summary>
        /// Special constructor for deserialization.
        /// </summary>
        protected UnlicensedRuleBasedEdgeStorageFeatureException(SerializationInfo info, StreamingContext context) : base(info, context) { }

        /// <summary>
        /// Initializes a new instance of <see cref="UnlicensedRuleBasedEdgeStorageFeatureException"/>.
        /// </summary>
        public UnlicensedRuleBasedEdgeStorageFeatureException(String message) : base(message) { }

        /// <summary>
        /// Initializes a new instance of <see cref="UnlicensedRuleBasedEdgeStorageFeatureException"/>.
        /// </summary>
        public UnlicensedRuleBasedEdgeStorageFeatureException(string message, Exception ex) : base(message, ex) { }
    }
}
