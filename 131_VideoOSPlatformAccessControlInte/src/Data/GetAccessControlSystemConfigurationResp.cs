using System.Runtime.Serialization;

namespace VideoOS.Platform.AccessControl.Internal.Data
{
    /// <summary>
    /// IntegrationApi DataClasses "GetAccessControlSystemConfigurationResp"
    /// </summary>
    [DataContract(Name = "GetAccessControlSystemConfigurationResp", Namespace = "urn:calbevia-systems")]
    public class GetAccessControlSystemConfigurationResp : IExtensibleDataObject
    {
        /// <summary>
        /// Access control system
        /// </summary>
        [DataMember]
        public AccessControlSystem AccessControlSystem { get; set; }

        /// <summary>
        /// Current access control system configuration
        /// </summary>
        [DataMember]
        public string SerializedConfiguration { get; set; }

        /// <summary>
        /// Extension data (IntegrationApi)
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
