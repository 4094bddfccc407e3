using System;
using System.Runtime.Serialization;

using VideoOS.Management.Server.Properties;
using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// This exception is thrown when the SNMP agent feature is attempted used and the license does not detail any capability for this feature.
    /// </summary>
    [Serializable]
    public class UnlicensedSnmpFeatureException : VmoServiceException
    {
        /// <summary>
        /// Default error code.
        /// </summary>
        protected override int ErrorCodeDefault
        {
            // This code is paired with VMO64025 in the parameterless constructor. The number must
            // stay stable for clients.
            get { return 64025; }
        }

        /// <summary>
        /// Initializes an new exception based on the VMO exception provided.
        /// </summary>
        public UnlicensedSnmpFeatureException() : base(VmoResources.VMO64025) { }

        /// <summary>
        /// Special constructor for deserialization.
        /// </summary>
        protected UnlicensedSnmpFeatureException(SerializationInfo info, StreamingContext context) : base(info, context) { }

        /// <summary>
        /// Initializes a new instance of <see cref="UnlicensedSnmpFeatureException"/>.
        /// </summary>
        public UnlicensedSnmpFeatureException(String message) : base(message) { }

        /// <summary>
        /// Initializes a new instance of <see cref="UnlicensedSnmpFeatureException"/>.
        /// </summary>
        public UnlicensedSnmpFeatureException(string message, Exception ex) : base(message, ex) { }
    }
}
