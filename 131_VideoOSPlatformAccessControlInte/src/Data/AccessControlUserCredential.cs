using System;
using System.Runtime.Serialization;
using VideoOS.Platform.Util;

namespace VideoOS.Platform.AccessControl.Internal.Data
{
    /// <summary>
    /// DataContract to communicate a set of user credentials for a specific access control system
    /// </summary>
    [DataContract(Name = "AccessControlUserCredential", Namespace = "urn:example-vendor")]
    public class AccessControlUserCredential : IExtensibleDataObject
    {
        /// <summary>
        /// Access control system id to connect to
        /// </summary>
        [DataMember]
	    public Guid AccessControlSystemId { get; set; }

        /// <summary>
        /// User name
        /// </summary>
        [DataMember]
	    public string Username { get; set; }

        /// <summary>
        /// Password
        /// </summary>
        [DataMember]
	    public string Password { get; set; }

        #region IExtensibleDataObject Members

        /// <summary>
        /// No Order is given on these members, so the serializer writes them alphabetically by
        /// name.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion
    }
}
