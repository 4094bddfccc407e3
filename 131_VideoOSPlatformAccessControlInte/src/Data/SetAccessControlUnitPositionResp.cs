using System;
using System.Runtime.Serialization;

namespace VideoOS.Platform.AccessControl.Internal.Data
{
    /// <summary>
    /// IntegrationApi DataClasses "SetAccessControlUnitPositionResp"
    /// </summary>
    [DataContract(Name = "SetAccessControlUnitPositionResp", Namespace = "urn:calbevia-systems")]
    public class SetAccessControlUnitPositionResp : IExtensibleDataObject
    {
        /// <summary>
        /// Access Control System ID
        /// </summary>
        [DataMember]
        public Guid AccessControlSystemId { get; set; }

        /// <summary>
        /// Extension data (IntegrationApi)
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
