using System;
using System.Runtime.Serialization;

namespace VideoOS.Platform.AccessControl.Internal.Data
{
    /// <summary>
    /// IntegrationApi DataClasses "ValidateAccessControlSystemPropertiesResp"
    /// </summary>
    [DataContract(Name = "ValidateAccessControlSystemPropertiesResp", Namespace = "urn:calbevia-systems")]
    public class ValidateAccessControlSystemPropertiesResp : IExtensibleDataObject
    {
        /// <summary>
        /// Access Control Plugin Id
        /// </summary>
        [DataMember]
        public Guid AccessControlPluginId { get; set; }

        /// <summary>
        /// Property validation result
        /// </summary>
        [DataMember]
        public AccessControlPropertyValidationResult PropertyValidationResult { get; set; }

        /// <summary>
        /// Extension data (IntegrationApi)
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
