using System.Runtime.Serialization;

using VideoOS.Platform.Util;


namespace VideoOS.Platform.AccessControl.Internal.Data
{
    /// <summary>
    /// DataContract to communicate a set of user credentials for a specific access control system to validate
    /// </summary>
    [DataContract(Name = "ValidateUserCredentialsParams", Namespace = "urn:example-vendor")]
    public class ValidateUserCredentialsParams : IExtensibleDataObject
    {
        /// <summary>
        /// Access control user credentials
        /// </summary>
        [DataMember]
        public AccessControlUserCredential[] AccessControlUserCredentials { get; set; }

        #region IExtensibleDataObject Members

        /// <summary>
        /// Keeps unknown members from newer senders so they round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion
    }
}
