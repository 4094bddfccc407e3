using System;
using System.Runtime.Serialization;

namespace VideoOS.Platform.AccessControl.Internal.Data
{
    /// <summary>
    /// IntegrationApi DataClasses "GetAccessControlSystemsResp"
    /// </summary>
    [DataContract(Name = "GetAccessControlSystemsResp", Namespace = "urn:calbevia-systems")]
    public class GetAccessControlSystemsResp : IExtensibleDataObject
    {
        /// <summary>
        /// Id of the plugin the listed systems belong to. Without IExtensibleDataObject-style
        /// naming on this member, its serialized name follows the property name, so renaming it
        /// changes the wire contract.
        /// </summary>
        [DataMember]
        public Guid AccessControlPluginId { get; set; }

        /// <summary>
        /// List of access control systems
        /// </summary>
        [DataMember]
        public AccessControlSystem[] AccessControlSystems { get; set; }

        /// <summary>
        /// Extension data (IntegrationApi)
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
