using System;
using System.Runtime.Serialization;

using VideoOS.Management.Server.Properties;
using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// This exception is thrown when the rule based bookmarking feature is attempted and the license does not detail any capability for this feature.
    /// </summary>
    [Serializable]
    public class UnlicensedRuleBasedBookmarkingFeatureException : VmoServiceException
    {
        /// <summary>
        /// Default error code.
        /// </summary>
        protected override int ErrorCodeDefault
        {
            // The code 64022 and the VMO64022 resource text are used together here.
            get { return 64022; }
        }

        /// <summary>
        /// Initializes an new exception based on the VMO exception provided.
        /// </summary>
        public UnlicensedRuleBasedBookmarkingFeatureException() : base(VmoResources.VMO64022) { }

        /// <summary>
        /// Special constructor for deserialization.
        /// </summary>
        protected UnlicensedRuleBasedBookmarkingFeatureException(SerializationInfo info, StreamingContext context) : base(info, context) { }

        /// <summary>
        /// Initializes a new instance of <see cref="UnlicensedRuleBasedBookmarkingFeatureException"/>.
        /// </summary>
        public UnlicensedRuleBasedBookmarkingFeatureException(String message) : base(message) { }

        /// <summary>
        /// Initializes a new instance of <see cref="UnlicensedRuleBasedBookmarkingFeatureException"/>.
        /// </summary>
        public UnlicensedRuleBasedBookmarkingFeatureException(string message, Exception ex) : base(message, ex) { }
    }
}
