using System;
using System.Runtime.Serialization;
using VideoOS.Platform.Util;

namespace VideoOS.Platform.AccessControl.Internal.Data
{
    /// <summary>
    /// Params used for SDK-API to set access control system configuration declaration
    /// </summary>
    [DataContract(Name = "SetAccessControlSystemConfigurationParams", Namespace = "urn:example-vendor")]
    public class SetAccessControlSystemConfigurationParams : IExtensibleDataObject
    {
        /// <summary>
        /// Access Control System Id
        /// </summary>
        [DataMember]
        public Guid AccessControlSystemId { get; set; }

        /// <summary>
        /// serialized configuration
        /// </summary>
        [DataMember]
        public string SerializedConfiguration { get; set; }

        #region IExtensibleDataObject Members

        /// <summary>
        /// Keeps unknown members from newer senders so they round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion
    }
}
