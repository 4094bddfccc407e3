/*
 * Response to setting a credential holder image; it reports only the id of the affected access
 * control system.
 */
using System;
using System.Runtime.Serialization;
using VideoOS.Platform.Util;

namespace VideoOS.Platform.AccessControl.Internal.Data
{
    /// <summary>
    /// Set Credentialholder Picture response
    /// </summary>
    [DataContract(Name = "SetCredentialHolderImageResp", Namespace = "urn:example-vendor")]
    public class SetCredentialHolderImageResp : IExtensibleDataObject
    {
        /// <summary>
        /// Access Control System Id
        /// </summary>
        [DataMember]
        public Guid AccessControlSystemId { get; set; }

        #region IExtensibleDataObject Members

        /// <summary>
        /// Keeps data members this contract does not declare so a later serialization writes them
        /// back.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion
    }
}
