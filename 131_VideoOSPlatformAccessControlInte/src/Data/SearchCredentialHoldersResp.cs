using System;
using System.Runtime.Serialization;
using VideoOS.Platform.Util;

namespace VideoOS.Platform.AccessControl.Internal.Data
{
    /// <summary>
    /// Search credentialholders response
    /// </summary>
    [DataContract(Name = "SearchCredentialHoldersResp", Namespace = "urn:example-vendor")]
    public class SearchCredentialHoldersResp : IExtensibleDataObject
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
        public AccessControlCredentialHolderSearchResult[] SearchResults { get; set; }

        /// <summary>
        /// Is result partial (e.g. server search limit was reached)
        /// </summary>
        [DataMember]
        public bool PartialResult { get; set; }

        #region IExtensibleDataObject Members

        /// <summary>
        /// When PartialResult is true, the results may not contain every match.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion
    }
}
