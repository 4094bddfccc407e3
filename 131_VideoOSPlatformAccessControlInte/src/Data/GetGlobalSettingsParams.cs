/*
 * Request for the access control global settings; carries no parameters.
 */
using System.Runtime.Serialization;
using VideoOS.Platform.Util;

namespace VideoOS.Platform.AccessControl.Internal.Data
{
    /// <summary>
    /// Get access control global setting.
    /// </summary>
    [DataContract(Name = "GetGlobalSettingsParams", Namespace = "urn:example-vendor")]
    public class GetGlobalSettingsParams : IExtensibleDataObject
    {
        #region IExtensibleDataObject Members

        /// <summary>
        /// Holds unknown incoming members so they are written back on reserialization.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion
    }
}
