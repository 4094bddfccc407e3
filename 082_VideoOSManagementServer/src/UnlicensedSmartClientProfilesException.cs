using System;
using System.Globalization;
using System.Runtime.Serialization;

using VideoOS.Management.Common;
using VideoOS.Management.Server.Properties;
using VideoOS.Common.Integration;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// This exception is thrown when Smart Client Profiles are attempted used and no license has been provided for this feature.
    /// </summary>
    [Serializable]
    public class UnlicensedSmartClientProfilesException : VmoServiceException
    {
        /// <summary>
        /// Default error code.
        /// </summary>
        protected override int ErrorCodeDefault
        {
            // This code and VMO64034 differ from the related profiles exception, which uses 64023.
            // Clients can tell the two apart by number.
            get { return 64034; }
        }

        /// <summary>
        /// Initializes an new exception based on the VMO exception provided.
        /// </summary>
        public UnlicensedSmartClientProfilesException() : this(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO64034, OemResources.Instance.SmartClient.ClientName)) { }

        /// <summary>
        /// Special constructor for deserialization.
        /// </summary>
        protected UnlicensedSmartClientProfilesException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // After deserialization the client name is rebuilt from the receiver's OemResources
            // and stored as parameter 0.
            MessageParameters.Add(0, new MessageParameter(0, "OemSmartClientName", OemResources.Instance.SmartClient.ClientName));
        }

        /// <summary>
        /// Initializes a new instance of <see cref="UnlicensedSmartClientProfilesException"/>.
        /// </summary>
        public UnlicensedSmartClientProfilesException(String message) : base(message) {
            // The client name is stored as parameter 0 so the localized message can be
            // reconstructed. The parameterless constructor also reaches this path.
            MessageParameters.Add(0, new MessageParameter(0, "OemSmartClientName", OemResources.Instance.SmartClient.ClientName));
        }

        /// <summary>
        /// Initializes a new instance of <see cref="UnlicensedSmartClientProfilesException"/>.
        /// </summary>
        public UnlicensedSmartClientProfilesException(string message, Exception ex) : base(message, ex) {
            // This adds the same parameter 0 as the other constructors, so every instance carries
            // the client name.
            MessageParameters.Add(0, new MessageParameter(0, "OemSmartClientName", OemResources.Instance.SmartClient.ClientName));
        }
    }
}
