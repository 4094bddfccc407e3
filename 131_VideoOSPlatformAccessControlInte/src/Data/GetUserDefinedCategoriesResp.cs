/*
 * Response data contract that returns an array of user-defined access control categories, keeping
 * unrecognized serialized members in ExtensionData so they survive a round trip.
 */
using System.Runtime.Serialization;

namespace VideoOS.Platform.AccessControl.Internal.Data
{
    /// <summary>
    /// IntegrationApi DataClasses "GetUserDefinedCategoriesResp"
    /// </summary>
    [DataContract(Name = "GetUserDefinedCategoriesResp", Namespace = "urn:calbevia-systems")]
    public class GetUserDefinedCategoriesResp : IExtensibleDataObject
    {
        /// <summary>
        /// Not marked required, so this stays null when the incoming message omits it.
        /// </summary>
        [DataMember]
        public AccessControlUserDefinedCategory[] AccessControlUserDefinedCategories { get; set; }

        /// <summary>
        /// Extension data (IntegrationApi)
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
