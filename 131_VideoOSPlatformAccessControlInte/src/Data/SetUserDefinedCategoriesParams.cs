using System.Runtime.Serialization;

using VideoOS.Platform.Util;

namespace VideoOS.Platform.AccessControl.Internal.Data
{
    /// <summary>
    /// Set access control categories.
    /// </summary>
    [DataContract(Name = "SetUserDefinedcategoriesParams", Namespace = "urn:example-vendor")]
    public class SetUserDefinedCategoriesParams : IExtensibleDataObject
    {
        /// <summary>
        /// User defined categories to set
        /// </summary>
        [DataMember]
        public AccessControlUserDefinedCategory[] AccessControlUserDefinedCategories { get; set; }

        #region IExtensibleDataObject Members

        /// <summary>
        /// Keeps unknown members from newer senders so they round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion
    }
}
