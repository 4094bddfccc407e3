using System;
using System.Runtime.Serialization;
using VideoOS.Platform.Util;

namespace VideoOS.Platform.AccessControl.Internal.Data
{
    /// <summary>
    /// Get credentialholders parameters
    /// </summary>
    [DataContract(Name = "GetCredentialHoldersParams", Namespace = "urn:example-vendor")]
    public class GetCredentialHoldersParams : IExtensibleDataObject
    {
        /// <summary>
        /// Access Control System Id
        /// </summary>
        [DataMember]
	    public Guid AccessControlSystemId { get; set; }

        /// <summary>
        /// The Access Control Credential Holder Id's to get.
        /// </summary>
        [DataMember]
        public string[] AccessControlCredentialHolderIds { get; set; }

        #region IExtensibleDataObject Members

        /// <summary>
        /// Keeps unknown members from newer senders so they round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion
    }
}
