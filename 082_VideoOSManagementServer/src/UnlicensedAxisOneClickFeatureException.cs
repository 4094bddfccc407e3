using System;
using System.Runtime.Serialization;

using VideoOS.Management.Server.Properties;
using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// This exception is thrown when the Axis Camera Connect is attempted and the license does not contain the capability
    /// </summary>
    [Serializable]
    public class UnlicensedAxisOneClickFeatureException : VmoServiceException
    {
        /// <summary>
        /// Default error code.
        /// </summary>
        protected override int ErrorCodeDefault
        {
            // This code corresponds to VMO64012 in the parameterless constructor. Both must change
            // together.
            get { return 64012; }
        }

        /// <summary>
        /// Initializes an new exception based on the VMO exception provided.
        /// </summary>
        public UnlicensedAxisOneClickFeatureException() : base(VmoResources.VMO64012) { }

        /// <summary>
        /// Special constructor for deserialization.
        /// </summary>
        protected UnlicensedAxisOneClickFeatureException(SerializationInfo info, StreamingContext context) : base(info, context) { }

        /// <summary>
        /// Initializes a new instance of <see cref="UnlicensedAxisOneClickFeatureException"/>.
        /// </summary>
        public UnlicensedAxisOneClickFeatureException(String message) : base(message) { }

        /// <summary>
        /// Initializes a new instance of <see cref="UnlicensedAxisOneClickFeatureException"/>.
        /// </summary>
        public UnlicensedAxisOneClickFeatureException(string message, Exception ex) : base(message, ex) { }
    }
}
