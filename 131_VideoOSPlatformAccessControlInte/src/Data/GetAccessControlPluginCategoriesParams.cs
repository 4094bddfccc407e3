using System;
using System.Runtime.Serialization;
using VideoOS.Platform.Util;

namespace VideoOS.Platform.AccessControl.Internal.Data
{
    /// <summary>
    /// Get access control plugin categories
    /// </summary>
    [DataContract(Name = "GetAccessControlPlugincategoriesParams", Namespace = "urn:example-vendor")]
    public class GetAccessControlPluginCategoriesParams : IExtensibleDataObject
    {
        /// <summary>
        /// Id of access control plugin/API/dll. 
        /// </summary>
        [DataMember]
		public Guid AccessControlPluginId { get; set; }

        #region IExtensibleDataObject Members

        /// <summary>
        /// Keeps unknown members from newer senders so they round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion
    }
}
