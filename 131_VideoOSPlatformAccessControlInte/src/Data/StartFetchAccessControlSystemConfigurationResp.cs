using System;
using System.Runtime.Serialization;
using VideoOS.Platform.Util;

namespace VideoOS.Platform.AccessControl.Internal.Data
{
    /// <summary>
    /// Parameters of the response command for SDK-API call to start fetching access control system configuration declaration
    /// </summary>
    [DataContract(Name = "StartFetchAccessControlSystemConfigurationResp", Namespace = "urn:example-vendor")]
    public class StartFetchAccessControlSystemConfigurationResp : IExtensibleDataObject
    {
        /// <summary>
        /// Access Control System Id
        /// </summary>
        [DataMember]
        public Guid AccessControlSystemId { get; set; }

        #region IExtensibleDataObject Members

        /// <summary>
        /// Keeps unknown members from newer senders so they round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion
    }
}
