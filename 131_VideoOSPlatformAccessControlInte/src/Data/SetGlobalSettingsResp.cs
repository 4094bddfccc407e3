using System.Runtime.Serialization;

namespace VideoOS.Platform.AccessControl.Internal.Data
{
    /// <summary>
    /// IntegrationApi DataClasses "SetGlobalSettingsResp"
    /// </summary>
    [DataContract(Name = "SetGlobalSettingsResp", Namespace = "urn:calbevia-systems")]
    public class SetGlobalSettingsResp : IExtensibleDataObject
    {
        /// <summary>
        /// Extension data (IntegrationApi)
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
