using System;
using System.Runtime.Serialization;

using VideoOS.Management.Common;
using VideoOS.Management.Server.Properties;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// This exception is thrown when attempting to add a new recording server and the license doesn't permit it.
    /// </summary>
    [Serializable]
    public class UnlicensedRecordersException : VmoServiceException
    {
        /// <summary>
        /// Default error code.
        /// </summary>
        protected override int ErrorCodeDefault
        {
            // This code is paired with the VMO64036 message used by the parameterless constructor.
            get { return 64036; }
        }

        /// <summary>
        /// Initializes an new exception based on the VMO exception provided.
        /// </summary>
        public UnlicensedRecordersException() : base(VmoResources.VMO64036) { }

        /// <summary>
        /// Special constructor for deserialization.
        /// </summary>
        protected UnlicensedRecordersException(SerializationInfo info, StreamingContext context) : base(info, context) { }

        /// <summary>
        /// Initializes a new instance of <see cref="UnlicensedRecordersException"/>.
        /// </summary>
        public UnlicensedRecordersException(String message) : base(message) { }

        /// <summary>
        /// Initializes a new instance of <see cref="UnlicensedRecordersException"/>.
        /// </summary>
        public UnlicensedRecordersException(string message, Exception ex) : base(message, ex) { }
    }
}
