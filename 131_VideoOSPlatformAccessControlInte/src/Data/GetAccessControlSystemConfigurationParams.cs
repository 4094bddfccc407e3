using System;
using System.Runtime.Serialization;
using VideoOS.Platform.Util;

namespace VideoOS.Platform.AccessControl.Internal.Data
{
    /// <summary>
    /// Params used for SDK-API to get access control system configuration declaration
    /// </summary>
    [DataContract(Name = "GetAccessControlSystemConfigurationParams", Namespace = "urn:example-vendor")]
    public class GetAccessControlSystemConfigurationParams : IExtensibleDataObject
    {
        /// <summary>
        /// Access Control System Id
        /// </summary>
        [DataMember]
        public Guid AccessControlSystemId { get; set; }


        /// <summary>
        /// bypassFilteringBasedOnRole
        /// </summary>
        [DataMember]
        public bool BypassFilteringBasedOnRole { get; set; }


        /// <summary>
        /// accessControlUserCredential
        /// </summary>
        public AccessControlUserCredential accessControlUserCredential { get; set; }


        #region IExtensibleDataObject Members
        /// <summary>
        /// accessControlUserCredential has no DataMember attribute, so it is never serialized and
        /// arrives null at the receiver.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
        #endregion
    }
}
