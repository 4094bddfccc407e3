using System;
using System.Runtime.Serialization;
using VideoOS.Platform.Util;

namespace VideoOS.Platform.AccessControl.Internal.Data
{
    /// <summary>
    /// Parameters of acquire control access user command
    /// </summary>
    [DataContract(Name = "ExecuteCommandParams", Namespace = "urn:example-vendor")]
    public class ExecuteCommandParams : IExtensibleDataObject 
    {
        /// <summary>
        /// Access Control System Id
        /// </summary>
        [DataMember]
	    public Guid AccessControlSystemId { get; set; }

        /// <summary>
        /// Access control operationable id
        /// </summary>
        [DataMember]
        public Guid AccessControlOperationableInstanceId { get; set; }

        /// <summary>
        /// Id of the command type that should be executed
        /// </summary>
        [DataMember]
        public Guid AccessControlCommandTypeId { get; set; }

        /// <summary>
        /// Culture info in RFC 4646 format
        /// </summary>
        [DataMember]
        public string Culture { get; set; }

        #region IExtensibleDataObject Members

        /// <summary>
        /// Keeps unknown members from newer senders so they round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion
    }
}
