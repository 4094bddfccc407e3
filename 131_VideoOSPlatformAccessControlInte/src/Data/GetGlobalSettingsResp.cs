using System.Runtime.Serialization;

namespace VideoOS.Platform.AccessControl.Internal.Data
{
    /// <summary>
    /// IntegrationApi DataClasses "GetGlobalSettingsResp"
    /// </summary>
    [DataContract(Name = "GetGlobalSettingsResp", Namespace = "urn:calbevia-systems")]
    public class GetGlobalSettingsResp : IExtensibleDataObject
    {
        /// <summary>
        /// Access control global settings
        /// </summary>
        [DataMember]
        public AccessControlGlobalSettings GlobalSettings { get; set; }

        /// <summary>
        /// Extension data (IntegrationApi)
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
