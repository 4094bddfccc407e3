using System;
using System.Runtime.Serialization;

using VideoOS.Management.Server.Properties;
using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// This exception is thrown when attempting to configure rule based ptz priority.
    /// </summary>
    [Serializable]
    public class UnlicensedRuleBasedPtzPriorityFeatureException : VmoServiceException
    {
        /// <summary>
        /// Default error code.
        /// </summary>
        protected override int ErrorCodeDefault
        {
            // This code is paired with the VMO64032 resource. Rule-based priority is separate from
            // security-based priority, which uses 64033.
            get { return 64032; }
        }

        /// <summary>
        /// Initializes an new exception based on the VMO exception provided.
        /// </summary>
        public UnlicensedRuleBasedPtzPriorityFeatureException() : base(VmoResources.VMO64032) { }

        /// <summary>
        /// Special constructor for deserialization.
        /// </summary>
        protected UnlicensedRuleBasedPtzPriorityFeatureException(SerializationInfo info, StreamingContext context) : base(info, context) { }

        /// <summary>
        /// Initializes a new instance of <see cref="UnlicensedRuleBasedPtzPriorityFeatureException"/>.
        /// </summary>
        public UnlicensedRuleBasedPtzPriorityFeatureException(String message) : base(message) { }

        /// <summary>
        /// Initializes a new instance of <see cref="UnlicensedRuleBasedPtzPriorityFeatureException"/>.
        /// </summary>
        public UnlicensedRuleBasedPtzPriorityFeatureException(string message, Exception ex) : base(message, ex) { }
    }
}
