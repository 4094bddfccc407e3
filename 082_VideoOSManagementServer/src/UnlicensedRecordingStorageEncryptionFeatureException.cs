using System;
using System.Runtime.Serialization;

using VideoOS.Management.Server.Properties;
using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// This exception is thrown when attempting to activate encryption on a recording server and the license does not detail any capability for this feature.
    /// </summary>
    [Serializable]
    public class UnlicensedRecordingStorageEncryptionFeatureException : VmoServiceException
    {
        /// <summary>
        /// Default error code.
        /// </summary>
        protected override int ErrorCodeDefault
        {
            // This code is paired with VMO64019. It is reported whichever constructor is used,
            // unless the base type overrides it.
            get { return 64019; }
        }

        /// <summary>
        /// Initializes an new exception based on the VMO exception provided.
        /// </summary>
        public UnlicensedRecordingStorageEncryptionFeatureException() : base(VmoResources.VMO64019) { }

        /// <summary>
        /// Special constructor for deserialization.
        /// </summary>
        protected UnlicensedRecordingStorageEncryptionFeatureException(SerializationInfo info, StreamingContext context) : base(info, context) { }

        /// <summary>
        /// Initializes a new instance of <see cref="UnlicensedRecordingStorageEncryptionFeatureException"/>.
        /// </summary>
        public UnlicensedRecordingStorageEncryptionFeatureException(String message) : base(message) { }

        /// <summary>
        /// Initializes a new instance of <see cref="UnlicensedRecordingStorageEncryptionFeatureException"/>.
        /// </summary>
        public UnlicensedRecordingStorageEncryptionFeatureException(string message, Exception ex) : base(message, ex) { }
    }
}
