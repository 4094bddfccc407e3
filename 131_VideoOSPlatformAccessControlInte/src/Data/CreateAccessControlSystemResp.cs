using System.Runtime.Serialization;

namespace VideoOS.Platform.AccessControl.Internal.Data
{
    /// <summary>
    /// IntegrationApi DataClasses "CreateAccessControlSystemResp"
    /// </summary>
    [DataContract(Name = "CreateAccessControlSystemResp", Namespace = "urn:calbevia-systems")]
    public class CreateAccessControlSystemResp : IExtensibleDataObject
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
