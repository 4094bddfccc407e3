using System;
using System.Runtime.Serialization;
using VideoOS.Platform.Util;

namespace VideoOS.Platform.AccessControl.Internal.Data
{
    /// <summary>
    /// Search credentialholders parameters
    /// </summary>
    [DataContract(Name = "SearchCredentialHoldersParams", Namespace = "urn:example-vendor")]
    public class SearchCredentialHoldersParams : IExtensibleDataObject
    {
        /// <summary>
        /// Access Control System Id
        /// </summary>
        [DataMember]
        public Guid AccessControlSystemId { get; set; }

        /// <summary>
        /// The search string. 
        /// </summary>
        [DataMember]
        public string SearchString { get; set; }

        /// <summary>
        /// The search limit
        /// </summary>
        [DataMember]
        public int SearchLimit { get; set; }

        #region IExtensibleDataObject Members

        /// <summary>
        /// Keeps unknown members from newer senders so they round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion
    }
}
