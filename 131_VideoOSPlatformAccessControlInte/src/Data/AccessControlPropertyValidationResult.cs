using System.Runtime.Serialization;
using VideoOS.Platform.Util;

namespace VideoOS.Platform.AccessControl.Internal.Data
{
    /// <summary>
    /// Result of validation of properties for an access control system
    /// </summary>
    [DataContract(Name = "AccessControlPropertyValidationResult", Namespace = "urn:example-vendor")]
	public class AccessControlPropertyValidationResult : IExtensibleDataObject
    {
        /// <summary>
        /// Are the properties to validate ok
        /// </summary>
        [DataMember(Order = 1)]
		public bool ValidatedOk { get; set; }

        /// <summary>
        /// first Key of erronous property
        /// </summary>
        [DataMember(Order = 2)]
		public string FirstErrorPropertyKey { get; set; }
        /// <summary>
        /// Error text
        /// </summary>
        [DataMember(Order = 3)]
		public string ErrorText { get; set; }

        #region IExtensibleDataObject Members
        /// <summary>
        /// Keeps unknown members from newer senders so they round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion
    }
}
