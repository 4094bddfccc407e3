/*
 * Request message naming the access control system to delete by its id.
 */
using System;
using System.Runtime.Serialization;
using VideoOS.Platform.Util;

namespace VideoOS.Platform.AccessControl.Internal.Data
{
    /// <summary>
    /// Delete system arguments
    /// </summary>
    [DataContract(Name = "DeleteAccessControlSystemParams", Namespace = "urn:example-vendor")]
    public class DeleteAccessControlSystemParams : IExtensibleDataObject
    {
        /// <summary>
        /// Id of system to delete.
        /// </summary>
        [DataMember]
        public Guid AccessControlSystemId { get; set; }


        #region IExtensibleDataObject Members
        /// <summary>
        /// Keeps received data members this contract does not declare, so reserializing the object
        /// writes them back out.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
        #endregion
    }
}
