using System;
using System.Runtime.Serialization;
using VideoOS.Platform.Util;

namespace VideoOS.Platform.AccessControl.Internal.Data
{
    /// <summary>
    /// Validate access control system properties.
    /// </summary>
    [DataContract(Name = "ValidateAccessControlSystemPropertiesParams", Namespace = "urn:example-vendor")]
    public class ValidateAccessControlSystemPropertiesParams : IExtensibleDataObject
    {
        /// <summary>
        /// Access control plugin id
        /// </summary>
        [DataMember]
		public Guid AccessControlPluginId { get; set; }


        /// <summary>
        /// Properties to validate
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
