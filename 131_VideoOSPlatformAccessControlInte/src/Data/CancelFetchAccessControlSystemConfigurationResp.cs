using System;
using System.Runtime.Serialization;
using VideoOS.Platform.Util;

namespace VideoOS.Platform.AccessControl.Internal.Data
{
    /// <summary>
    /// Parameters of the response command forSDK-API call to cancel fetching access control system configuration declaration
    /// </summary>
    [DataContract(Name = "CancelFetchAccessControlSystemConfigurationResp", Namespace = "urn:example-vendor")]
    public class CancelFetchAccessControlSystemConfigurationResp : IExtensibleDataObject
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
