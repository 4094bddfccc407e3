using System;
using System.Runtime.Serialization;
using VideoOS.Platform.Util;

namespace VideoOS.Platform.AccessControl.Internal.Data
{
    /// <summary>
    /// Result of user credential validation on an access control system
    /// </summary>
    [DataContract(Name = "AccessControlUserCredentialValidationResult", Namespace = "urn:example-vendor")]
    public class AccessControlUserCredentialValidationResult : IExtensibleDataObject
    {
        /// <summary>
        /// Access control system id
        /// </summary>
        [DataMember]
        public Guid AccessControlSystemId { get; set; }

        /// <summary>
        /// Specifies whether the credentials are valid or not
        /// </summary>
        [DataMember]
        public bool CredentialsValid { get; set; }

        /// <summary>
        /// Should be filled with human readable message, as this message would be passed on to the client in the case of an error.
        /// </summary>
        [DataMember]
        public string ErrorMessage { get; set; }

        /// <summary>
        /// Should be filled with code as this 
        /// code may be used to interpret the error message. For example if the code corresponds to
        /// invalid password, a particular message would be displayed.
        /// 0 indicates that no error occurred
        /// </summary>
        [DataMember]
        public int ErrorCode { get; set; }

        #region IExtensibleDataObject Members

        /// <summary>
        /// Keeps unknown members from newer senders so they round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion
    }
}
