using System;
using System.Runtime.Serialization;

namespace VideoOS.Platform.AccessControl.Internal.Data
{
    /// <summary>
    /// IntegrationApi DataClasses "GetAccessControlPluginIconsResp"
    /// </summary>
    [DataContract(Name = "GetAccessControlPluginIconsResp", Namespace = "urn:calbevia-systems")]
    public class GetAccessControlPluginIconsResp : IExtensibleDataObject
    {
        /// <summary>
        /// Access Control Plugin Id
        /// </summary>
        [DataMember]
        public Guid AccessControlPluginId { get; set; }

        /// <summary>
        /// Plugin icons
        /// </summary>
        [DataMember]
        public AccessControlIcon[] PluginIcons { get; set; }

        /// <summary>
        /// Extension data (IntegrationApi)
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
