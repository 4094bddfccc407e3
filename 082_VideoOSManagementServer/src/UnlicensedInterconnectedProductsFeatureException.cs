using System;
using System.Runtime.Serialization;

using VideoOS.Management.Server.Properties;
using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// This exception is thrown when the Interconnected Products feature is attempted and the license does not contain the capability.
    /// </summary>
    [Serializable]
    public class UnlicensedInterconnectedProductsFeatureException : VmoServiceException
    {
        /// <summary>
        /// Default error code.
        /// </summary>
        protected override int ErrorCodeDefault
        {
            // This code is paired with VMO64014 in the parameterless constructor. Clients may rely
            // on the number, so it should not be changed.
            get { return 64014; }
        }

        /// <summary>
        /// Initializes an new exception based on the VMO exception provided.
        /// </summary>
        public UnlicensedInterconnectedProductsFeatureException() : base(VmoResources.VMO64014) { }

        /// <summary>
        /// Special constructor for deserialization.
        /// </summary>
        protected UnlicensedInterconnectedProductsFeatureException(SerializationInfo info, StreamingContext context) : base(info, context) { }

        /// <summary>
        /// Initializes a new instance of <see cref="UnlicensedInterconnectedProductsFeatureException"/>.
        /// </summary>
        public UnlicensedInterconnectedProductsFeatureException(String message) : base(message) { }

        /// <summary>
        /// Initializes a new instance of <see cref="UnlicensedInterconnectedProductsFeatureException"/>.
        /// </summary>
        public UnlicensedInterconnectedProductsFeatureException(string message, Exception ex) : base(message, ex) { }
    }
}
