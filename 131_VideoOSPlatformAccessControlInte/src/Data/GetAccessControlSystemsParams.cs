using System;
using System.Runtime.Serialization;
using VideoOS.Platform.Util;

namespace VideoOS.Platform.AccessControl.Internal.Data
{
    /// <summary>
    /// ID and name of requested access control integrations
    /// </summary>
    [DataContract(Name = "GetAccessControlSystemsParams", Namespace = "urn:example-vendor")]
    public class GetAccessControlSystemsParams : IExtensibleDataObject
    {
        /// <summary>
        /// Id of access control plugin/API/dll. 
        /// </summary>
        [DataMember]
		public Guid AccessControlPluginId { get; set; }
        /// <summary>
        /// Include disabled systems. 
        /// Default true to have backward compatibility. New clients will always use false as the setting to this property
        /// </summary>
        [DataMember]
		public bool IncludeDisabledSystems { get; set; }

        #region IExtensibleDataObject Members

        /// <summary>
        /// Keeps unknown members from newer senders so they round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

        /// <summary>
        /// Runs before members are read, so a message that omits IncludeDisabledSystems keeps true,
        /// while one that sends false overrides it.
        /// </summary>
        [OnDeserializing]
		private void SetIncludeDisabledSystemsDefaultValue(StreamingContext c)
		{
			// Set to include disabled systems as backward compatibility
			// In new clients when created includeDisabledSystems is set to false.
			IncludeDisabledSystems = true;
		}
    }
}
