using System;
using System.Runtime.Serialization;

using VideoOS.Management.Server.Properties;
using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// This exception is thrown when attempting to activate signing on a recording server and the license does not detail any capability for this feature.
    /// </summary>
    [Serializable]
    public class UnlicensedRecordingStorageSigningFeatureException : VmoServiceException
    {
        /// <summary>
        /// Default error code.
        /// </summary>
        protected override int ErrorCodeDefault
        {
            // This code is paired with the VMO64020 resource. Clients may distinguish signing from
            // encryption, which uses 64019, by this number.
            get { return 64020; }
        }

        /// <summary>
        /// Initializes an new exception based on the VMO exception provided.
        /// </summary>
        public UnlicensedRecordingStorageSigningFeatureException() : base(VmoResources.VMO64020) { }

        /// <summary>
        /// Special constructor for deserialization.
        /// </summary>
        protected UnlicensedRecordingStorageSigningFeatureException(SerializationInfo info, StreamingContext context) : base(info, context) { }

        /// <summary>
        /// Initializes a new instance of <see cref="UnlicensedRecordingStorageSigningFeatureException"/>.
        /// </summary>
        public UnlicensedRecordingStorageSigningFeatureException(String message) : base(message) { }

        /// <summary>
        /// Initializes a new instance of <see cref="UnlicensedRecordingStorageSigningFeatureException"/>.
        /// </summary>
        public UnlicensedRecordingStorageSigningFeatureException(string message, Exception ex) : base(message, ex) { }
    }
}
