using System;
using System.Runtime.Serialization;

using VideoOS.Management.Common;
using VideoOS.Management.Server.Properties;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// This exception is thrown when a feature is attempted and the license does not support it.
    /// </summary>
    [Serializable]
    public class FeatureNotLicensedException : VmoServiceException
    {
        /// <summary>
        /// Default error code.
        /// </summary>
        protected override int ErrorCodeDefault
        {
            // Every constructor without an explicit code reports 64001. This includes the
            // overloads that take an object id, because the id is passed separately and does not
            // replace the code.
            get { return 64001; }
        }

        /// <summary>
        /// Initializes a new instance of <see cref="FeatureNotLicensedException"/>.
        /// </summary>
        public FeatureNotLicensedException(String message) : base(message) { }

        /// <summary>
        /// Initializes a new instance of <see cref="FeatureNotLicensedException"/>.
        /// </summary>
        public FeatureNotLicensedException(String message, Exception innerException) : base(message, innerException) { }

        /// <summary>
        /// Initializes an new exception based on the VMO exception provided.
        /// </summary>
        public FeatureNotLicensedException() : base(VmoResources.VMO64001) { }

        /// <summary>
        /// Initializes an new exception based on the VMO exception provided.
        /// </summary>
        /// <param name="id">ID of object associated with the exception, eg. failoverservergroup.</param>
        public FeatureNotLicensedException(Int32 id) : base(VmoResources.VMO64001, id) { }

        /// <summary>
        /// Initializes an new exception based on the VMO exception provided.
        /// </summary>
        public FeatureNotLicensedException(String message, Int32 id) : base(message, id) { }

        /// <summary>
        /// Special constructor for deserialization.
        /// </summary>
        protected FeatureNotLicensedException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
