using System;
using System.Runtime.Serialization;
using VideoOS.Platform.Util;

namespace VideoOS.Platform.AccessControl.Internal.Data
{
    /// <summary>
    /// Parameters of get the state for the 
    /// specified access control operationable id(s) (requested from specified system)
    /// </summary>
    [DataContract(Name = "GetStatesParams", Namespace = "urn:example-vendor")]
    public class GetStatesParams : IExtensibleDataObject
    {
        /// <summary>
        /// Access Control System Id
        /// </summary>
        [DataMember]
        public Guid AccessControlSystemId { get; set; }

        /// <summary>
        /// Access control operationable ids
        /// </summary>
        [DataMember]
        public Guid[] AccessControlOperationableInstanceIds { get; set; }

        #region IExtensibleDataObject Members

        /// <summary>
        /// Keeps unknown members from newer senders so they round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion
    }
}
