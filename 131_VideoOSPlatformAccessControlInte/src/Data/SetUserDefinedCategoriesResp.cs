using System.Runtime.Serialization;

namespace VideoOS.Platform.AccessControl.Internal.Data
{
    /// <summary>
    /// IntegrationApi DataClasses "SetUserDefinedCategoriesResp"
    /// </summary>
    [DataContract(Name = "SetUserDefinedCategoriesResp", Namespace = "urn:calbevia-systems")]
    public class SetUserDefinedCategoriesResp : IExtensibleDataObject
    {
        /// <summary>
        /// Extension data (IntegrationApi)
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
