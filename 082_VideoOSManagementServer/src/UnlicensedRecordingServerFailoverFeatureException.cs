using System;
using System.Runtime.Serialization;

using VideoOS.Management.Server.Properties;
using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// This exception is thrown when creating a failover recording server and the license does not detail any capability for this feature.
    /// </summary>
    [Serializable]
    public class UnlicensedRecordingServerFailoverFeatureException : VmoServiceException
    {
        /// <summary>
        /// Default error code.
        /// </summary>
        protected override int ErrorCodeDefault
        {
            // This code is paired with the VMO64018 message used by the parameterless constructor.
            // The number must stay stable.
            get { return 64018; }
        }

        /// <summary>
        /// Initializes an new exception based on the VMO exception provided.
        /// </summary>
        public UnlicensedRecordingServerFailoverFeatureException() : base(VmoResources.VMO64018) { }

        /// <summary>
        /// Special constructor for deserialization.
        /// </summary>
        protected UnlicensedRecordingServerFailoverFeatureException(SerializationInfo info, StreamingContext context) : base(info, context) { }

        /// <summary>
        /// Initializes a new instance of <see cref="UnlicensedRecordingServerFailoverFeatureException"/>.
        /// </summary>
        public UnlicensedRecordingServerFailoverFeatureException(String message) : base(message) { }

        /// <summary>
        /// Initializes a new instance of <see cref="UnlicensedRecordingServerFailoverFeatureException"/>.
        /// </summary>
        public UnlicensedRecordingServerFailoverFeatureException(string message, Exception ex) : base(message, ex) { }
    }
}
