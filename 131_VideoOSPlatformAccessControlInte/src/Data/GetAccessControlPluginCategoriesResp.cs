using System;
using System.Runtime.Serialization;

namespace VideoOS.Platform.AccessControl.Internal.Data
{
    /// <summary>
    /// IntegrationApi DataClasses "GetAccessControlPluginCategoriesResp"
    /// </summary>
    [DataContract(Name = "GetAccessControlPluginCategoriesResp", Namespace = "urn:calbevia-systems")]
    public class GetAccessControlPluginCategoriesResp : IExtensibleDataObject
    {
        /// <summary>
        /// Access Control Plugin Id
        /// </summary>
        [DataMember]
        public Guid AccessControlPluginId { get; set; }

        /// <summary>
        /// Categories defined by the plugin named in AccessControlPluginId. The member name is the
        /// serialized element name, so renaming the property breaks clients built against this
        /// contract.
        /// </summary>
        [DataMember]
        public AccessControlPluginCategory[] AccessControlPluginCategories { get; set; }

        /// <summary>
        /// Extension data (IntegrationApi)
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
