using System;
using System.Runtime.Serialization;
using VideoOS.Platform.Util;

namespace VideoOS.Platform.AccessControl.Internal.Data
{
    /// <summary>
    /// Create a new access control system parameters in the plugin.
    /// </summary>
    [DataContract(Name = "CreateAccessControlSystemParams", Namespace = "urn:example-vendor")]
    public class CreateAccessControlSystemParams : IExtensibleDataObject
    {
        /// <summary>
        /// Access control plugin id
        /// </summary>
        [DataMember]
        public Guid AccessControlPluginId { get; set; }

        /// <summary>
        /// System name
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// System properties.
        /// </summary>
        [DataMember]
        public VideoOS.Platform.Data.Property[] Properties { get; set; }

        #region IExtensibleDataObject Members

        /// <summary>
        /// Keeps unknown members from newer senders so they round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion
    }
}
