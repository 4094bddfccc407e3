/*
 * Carries one credential holder found by a search in an access control system: the system's Guid,
 * the holder's id string, its role names and its display name. ExtensionData keeps any elements
 * this contract doesn't know, so re-serializing the object doesn't drop them.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.Platform.AccessControl.Internal.Data
{
    [DataContract(Namespace = "urn:example-vendor", Name = "AccessControlCredentialHolderSearchResult")]
    public class AccessControlCredentialHolderSearchResult : IExtensibleDataObject
    {
        [DataMember(Order = 1)]
        public Guid AccessControlSystemId { get; set; }
        [DataMember(Order = 2)]
        public string AccessControlCredentialHolderId { get; set; }
        [DataMember(Order = 3)]
        public string[] CredentialHolderRoles { get; set; }
        [DataMember(Order = 4)]
        public string Name { get; set; }

        public AccessControlCredentialHolderSearchResult()
        {
        }
        /// <summary>
        /// The parameters put name before roles, while the data members put roles at Order 3 and
        /// name at Order 4, so positional callers must follow this parameter list and not the
        /// member order.
        /// </summary>
        public AccessControlCredentialHolderSearchResult(Guid accessControlSystemId, string accessControlCredentialHolderId, string name, string[] credentialHolderRoles)
        {
            AccessControlSystemId = accessControlSystemId;
            AccessControlCredentialHolderId = accessControlCredentialHolderId;
            CredentialHolderRoles = credentialHolderRoles;
            Name = name;
        }

        #region IExtensibleDataObject

        public ExtensionDataObject ExtensionData { get; set; }

        #endregion


    }
}
