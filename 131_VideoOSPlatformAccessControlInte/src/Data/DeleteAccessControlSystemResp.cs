using System;
using System.Runtime.Serialization;

namespace VideoOS.Platform.AccessControl.Internal.Data
{
    /// <summary>
    /// IntegrationApi DataClasses "DeleteAccessControlSystemResp"
    /// </summary>
    [DataContract(Name = "DeleteAccessControlSystemResp", Namespace = "urn:calbevia-systems")]
    public class DeleteAccessControlSystemResp : IExtensibleDataObject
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
