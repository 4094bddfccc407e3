using System;
using System.Runtime.Serialization;

using VideoOS.Management.Server.Properties;
using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// This exception is thrown when attempting to add cameras not supporting Edge Video Storage and/or attempting to add a new hardware device where the license doesn't permit.
    /// </summary>
    [Serializable]
    public class UnlicensedEdgeStorageFeatureException : VmoServiceException
    {
        /// <summary>
        /// Default error code.
        /// </summary>
        protected override int ErrorCodeDefault
        {
            // This code is paired with the VMO64030 message used by the parameterless constructor.
            get { return 64030; }
        }

        /// <summary>
        /// Initializes an new exception based on the VMO exception provided.
        /// </summary>
        public UnlicensedEdgeStorageFeatureException() : base(VmoResources.VMO64030) { }

        /// <summary>
        /// Special constructor for deserialization.
        /// </summary>
        protected UnlicensedEdgeStorageFeatureException(SerializationInfo info, StreamingContext context) : base(info, context) { }

        /// <summary>
        /// Initializes a new instance of <see cref="UnlicensedEdgeStorageFeatureException"/>.
        /// </summary>
        public UnlicensedEdgeStorageFeatureException(String message) : base(message) { }

        /// <summary>
        /// Initializes a new instance of <see cref="UnlicensedEdgeStorageFeatureException"/>.
        /// </summary>
        public UnlicensedEdgeStorageFeatureException(string message, Exception ex) : base(message, ex) { }
    }
}
