using System;
using System.Runtime.Serialization;

using VideoOS.Management.Server.Properties;
using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// This exception is thrown when the Multi-stage video storage feature is attempted on recordings and the license does not detail any capability for this feature.
    /// </summary>
    [Serializable]
    public class UnlicensedMultistageVideoStorageFeatureException : VmoServiceException
    {
        /// <summary>
        /// Default error code.
        /// </summary>
        protected override int ErrorCodeDefault
        {
            // This code is paired with VMO64017. The number is what callers can rely on, whatever
            // the culture of the message.
            get { return 64017; }
        }

        /// <summary>
        /// Initializes an new exception based on the VMO exception provided.
        /// </summary>
        public UnlicensedMultistageVideoStorageFeatureException() : base(VmoResources.VMO64017) { }

        /// <summary>
        /// Special constructor for deserialization.
        /// </summary>
        protected UnlicensedMultistageVideoStorageFeatureException(SerializationInfo info, StreamingContext context) : base(info, context) { }

        /// <summary>
        /// Initializes a new instance of <see cref="UnlicensedMultistageVideoStorageFeatureException"/>.
        /// </summary>
        public UnlicensedMultistageVideoStorageFeatureException(String message) : base(message) { }

        /// <summary>
        /// Initializes a new instance of <see cref="UnlicensedMultistageVideoStorageFeatureException"/>.
        /// </summary>
        public UnlicensedMultistageVideoStorageFeatureException(string message, Exception ex) : base(message, ex) { }
    }
}
