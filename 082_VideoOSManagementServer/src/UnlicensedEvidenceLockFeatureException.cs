using System;
using System.Runtime.Serialization;

using VideoOS.Management.Server.Properties;
using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// This exception is thrown when attempting to setup evidence lock related configurations and the license does not detail any capability for this feature.
    /// </summary>
    [Serializable]
    public class UnlicensedEvidenceLockFeatureException : VmoServiceException
    {
        /// <summary>
        /// Default error code.
        /// </summary>
        protected override int ErrorCodeDefault
        {
            // This code is paired with the VMO64026 resource. Callers may match on it.
            get { return 64026; }
        }

        /// <summary>
        /// Initializes an new exception based on the VMO exception provided.
        /// </summary>
        public UnlicensedEvidenceLockFeatureException() : base(VmoResources.VMO64026) { }

        /// <summary>
        /// Special constructor for deserialization.
        /// </summary>
        protected UnlicensedEvidenceLockFeatureException(SerializationInfo info, StreamingContext context) : base(info, context) { }

        /// <summary>
        /// Initializes a new instance of <see cref="UnlicensedEvidenceLockFeatureException"/>.
        /// </summary>
        public UnlicensedEvidenceLockFeatureException(String message) : base(message) { }

        /// <summary>
        /// Initializes a new instance of <see cref="UnlicensedEvidenceLockFeatureException"/>.
        /// </summary>
        public UnlicensedEvidenceLockFeatureException(string message, Exception ex) : base(message, ex) { }
    }
}
