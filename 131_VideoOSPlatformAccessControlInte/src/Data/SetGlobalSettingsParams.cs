/*
 * Request carrying the access control global settings to store.
 */
using System.Runtime.Serialization;
using VideoOS.Platform.Util;

namespace VideoOS.Platform.AccessControl.Internal.Data
{
    /// <summary>
    /// Set access control global settings.
    /// </summary>
    [DataContract(Name = "SetGlobalSettingsParams", Namespace = "urn:example-vendor")]
    public class SetGlobalSettingsParams : IExtensibleDataObject
    {
        /// <summary>
        /// Global settings
        /// </summary>
        [DataMember]
        public AccessControlGlobalSettings GlobalSettings { get; set; }

        #region IExtensibleDataObject Members

        /// <summary>
        /// Receives undeclared incoming data members, so fields added by a newer sender are kept
        /// and written back when reserialized.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion
    }
}
