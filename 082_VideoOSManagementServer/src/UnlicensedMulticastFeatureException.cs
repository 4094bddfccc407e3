using System;
using System.Runtime.Serialization;

using VideoOS.Management.Server.Properties;
using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// This exception is thrown when the Multicast feature is attempted on recordings - and the license does not detail any capability for this feature.
    /// </summary>
    [Serializable]
    public class UnlicensedMulticastFeatureException : VmoServiceException
    {
        /// <summary>
        /// Default error code.
        /// </summary>
        protected override int ErrorCodeDefault
        {
            // This code is paired with the VMO64016 resource text. The number is part of the
            // service contract that callers see.
            get { return 64016; }
        }

        /// <summary>
        /// Initializes an new exception based on the VMO exception provided.
        /// </summary>
        public UnlicensedMulticastFeatureException() : base(VmoResources.VMO64016) { }

        /// <summary>
        /// Special constructor for deserialization.
        /// </summary>
        protected UnlicensedMulticastFeatureException(SerializationInfo info, StreamingContext context) : base(info, context) { }

        /// <summary>
        /// Initializes a new instance of <see cref="UnlicensedMulticastFeatureException"/>.
        /// </summary>
        public UnlicensedMulticastFeatureException(String message) : base(message) { }

        /// <summary>
        /// Initializes a new instance of <see cref="UnlicensedMulticastFeatureException"/>.
        /// </summary>
        public UnlicensedMulticastFeatureException(string message, Exception ex) : base(message, ex) { }
    }
}
