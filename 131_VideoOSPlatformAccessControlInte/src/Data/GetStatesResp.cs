using System;
using System.Runtime.Serialization;
using VideoOS.Platform.Util;

namespace VideoOS.Platform.AccessControl.Internal.Data
{
    /// <summary>
    /// States and values for the access control operationables.
    /// </summary>
    [DataContract(Name = "GetStatesResp", Namespace = "urn:example-vendor")]
    public class GetStatesResp : IExtensibleDataObject
    {
        /// <summary>
        /// Access Control System Id
        /// </summary>
        [DataMember]
        public Guid AccessControlSystemId { get; set; }

        /// <summary>
        /// States of access control operationables
        /// </summary>
        [DataMember]
        public AccessControlState[] AccessControlStates { get; set; }

        #region IExtensibleDataObject Members

        /// <summary>
        /// Keeps unknown members from newer senders so they round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion
    }
}
