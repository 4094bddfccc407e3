/*
 * Response message carrying the credential holders from one access control system together with
 * that system's id. No member is marked required, so a missing array deserializes as null.
 */
using System;
using System.Runtime.Serialization;
using VideoOS.Platform.Util;

namespace VideoOS.Platform.AccessControl.Internal.Data
{
    /// <summary>
    /// Credentialholders response
    /// </summary>
    [DataContract(Name = "GetCredentialHoldersResp", Namespace = "urn:example-vendor")]
    public class GetCredentialHoldersResp : IExtensibleDataObject
    {
        /// <summary>
        /// Access Control System Id
        /// </summary>
        [DataMember]
        public Guid AccessControlSystemId { get; set; }

        /// <summary>
        /// Credentialholders
        /// </summary>
        [DataMember]
        public AccessControlCredentialHolder[] CredentialHolders { get; set; }

        #region IExtensibleDataObject Members

        /// <summary>
        /// Keeps members this contract does not declare for reserialization.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion
    }
}
