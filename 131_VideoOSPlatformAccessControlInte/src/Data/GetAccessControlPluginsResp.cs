using System.Runtime.Serialization;

namespace VideoOS.Platform.AccessControl.Internal.Data
{
    /// <summary>
    /// IntegrationApi DataClasses "GetAccessControlPluginsResp"
    /// </summary>
    [DataContract(Name = "GetAccessControlPluginsResp", Namespace = "urn:calbevia-systems")]
    public class GetAccessControlPluginsResp : IExtensibleDataObject
    {
        /// <summary>
        /// List of access control plugins
        /// </summary>
        [DataMember]
        public AccessControlPlugin[] AccessControlPlugins { get; set; }

        /// <summary>
        /// Extension data (IntegrationApi)
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
