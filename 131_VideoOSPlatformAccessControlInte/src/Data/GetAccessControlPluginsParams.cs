/*
 * Request for the installed access control plugins; it declares no data members of its own.
 */
using System.Runtime.Serialization;
using VideoOS.Platform.Util;

namespace VideoOS.Platform.AccessControl.Internal.Data
{
    /// <summary>
    /// Get access control plugins
    /// </summary>
    [DataContract(Name = "GetAccessControlPluginsParams", Namespace = "urn:example-vendor")]
    public class GetAccessControlPluginsParams : IExtensibleDataObject
    {
        #region IExtensibleDataObject Members

        /// <summary>
        /// Preserves unknown members sent by a newer peer.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion
    }
}
