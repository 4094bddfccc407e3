using System;
using System.Runtime.Serialization;

using VideoOS.Platform.Util;
using VideoOS.Platform.Client;

namespace VideoOS.Platform.AccessControl.Internal.Data
{
    /// <summary>
    /// Get the icons for the specified access control plugin.
    /// </summary>
    [DataContract(Name = "GetAccessControlPluginIconsParams", Namespace = "urn:example-vendor")]
    public class GetAccessControlPluginIconsParams : IExtensibleDataObject
    {
        /// <summary>
        /// Id of access control plugin/API/dll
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
