using System;
using System.Globalization;
using System.Runtime.Serialization;

using VideoOS.Management.Common;
using VideoOS.Management.Server.Properties;
using VideoOS.Common.Integration;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// This exception is thrown when Smart Client Profiles are attempted used and the license does not detail any capability for this feature.
    /// </summary>
    [Serializable]
    public class UnlicensedSmartClientProfilesFeatureException : VmoServiceException
    {
        /// <summary>
        /// Default error code.
        /// </summary>
        protected override int ErrorCodeDefault
        {
            // The parameterless constructor formats VMO64023 with the client name from
            // OemResources, so the text follows the branding. The code is 64023.
            get { return 64023; }
        }

        /// <summary>
        /// Initializes an new exception based on the VMO exception provided.
        /// </summary>
        public UnlicensedSmartClientProfilesFeatureException() : this(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO64023, OemResources.Instance.SmartClient.ClientName)) { }

        /// <summary>
        /// Special constructor for deserialization.
        /// </summary>
        protected UnlicensedSmartClientProfilesFeatureException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // After deserialization the client name is read again from the local OemResources, not
            // taken from the stream. The receiver's branding is therefore used. Parameter 0 must
            // not already be present.
            MessageParameters.Add(0, new MessageParameter(0, "OemSmartClientName", OemResources.Instance.SmartClient.ClientName));
        }

        /// <summary>
        /// Initializes a new instance of <see cref="UnlicensedSmartClientProfilesFeatureException"/>.
        /// </summary>
        public UnlicensedSmartClientProfilesFeatureException(String message) : base(message) {
            // This adds the client name as parameter 0, named "OemSmartClientName", so the message
            // can be rebuilt with the resource. The parameterless constructor reaches this
            // constructor as well.
            MessageParameters.Add(0, new MessageParameter(0, "OemSmartClientName", OemResources.Instance.SmartClient.ClientName));
        }

        /// <summary>
        /// Initializes a new instance of <see cref="UnlicensedSmartClientProfilesFeatureException"/>.
        /// </summary>
        public UnlicensedSmartClientProfilesFeatureException(string message, Exception ex) : base(message, ex) {
            // This adds the same parameter 0 as the other constructors, so every instance carries
            // the client name.
            MessageParameters.Add(0, new MessageParameter(0, "OemSmartClientName", OemResources.Instance.SmartClient.ClientName));
        }
    }
}
