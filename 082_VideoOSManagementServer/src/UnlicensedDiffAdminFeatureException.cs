using System;
using System.Runtime.Serialization;

using VideoOS.Management.Server.Properties;
using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// This exception is thrown when the differentiated administration feature is attempted used and the license does not detail any capability for this feature.
    /// </summary>
    [Serializable]
    public class UnlicensedDiffAdminFeatureException : VmoServiceException
    {
        /// <summary>
        /// Default error code.
        /// </summary>
        protected override int ErrorCodeDefault
        {
            // This code is paired with VMO64029. It is reported for every constructor unless the
            // base type changes it.
            get { return 64029; }
        }

        /// <summary>
        /// Initializes an new exception based on the VMO exception provided.
        /// </summary>
        public UnlicensedDiffAdminFeatureException() : base(VmoResources.VMO64029) { }

        /// <summary>
        /// Special constructor for deserialization.
        /// </summary>
        protected UnlicensedDiffAdminFeatureException(SerializationInfo info, StreamingContext context) : base(info, context) { }

        /// <summary>
        /// Initializes a new instance of <see cref="UnlicensedDiffAdminFeatureException"/>.
        /// </summary>
        public UnlicensedDiffAdminFeatureException(String message) : base(message) { }

        /// <summary>
        /// Initializes a new instance of <see cref="UnlicensedDiffAdminFeatureException"/>.
        /// </summary>
        public UnlicensedDiffAdminFeatureException(string message, Exception ex) : base(message, ex) { }
    }
}
