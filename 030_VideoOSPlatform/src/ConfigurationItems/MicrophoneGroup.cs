using System;
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Microphone Group Configuration Item - represents a configured Microphone Group
    /// on a VideoOS Recording Server.
    /// </summary>
	[ExcludeFromCodeCoverageAttribute()]
	public class MicrophoneGroup : IConfigurationItem
    {
        /// <summary>
        /// Creates an instance of the MicrophoneGroup configuration item.
        /// </summary>
        public MicrophoneGroup(ServerId serverId, VideoOS.ConfigurationApi.ClientService.ConfigurationItem microphoneGroup)
            : base(serverId, microphoneGroup)
        {
        }

        /// <summary>
        /// Creates an instance of the MicrophoneGroup configuration item.
        /// </summary>
        public MicrophoneGroup(ServerId serverId, string path)
            : base(serverId, path)
        {
        }

        /// <summary>
        /// Creates an instance of the MicrophoneGroup configuration item.
        /// </summary>
		public MicrophoneGroup(FQID fqid)
            : base(fqid)
        {
        }

        /// <summary>
        /// Returns the MicrophoneFolder configuration item that belongs to the MicrophoneGroup
        /// configuration item.
        /// </summary>
        public MicrophoneFolder MicrophoneFolder
        {
            get
            {
                // Each read asks the server for the child list again, so repeated access costs one
                // round trip per call and may see changes made in between.
                VideoOS.ConfigurationApi.ClientService.ConfigurationItem[] subItems = Wrapper.Children();
                foreach (VideoOS.ConfigurationApi.ClientService.ConfigurationItem child in subItems)
                {
                    // Only the first child of this type is returned; any later ones are ignored.
                    if (child.ItemType == "MicrophoneFolder")
                    {
                       return new MicrophoneFolder(ServerId, child);
                    }
                }
                // Null, not an exception, when the group has no child of this type.
                return null;
            }
        }

        /// <summary>
		/// Returns the MicrophoneGroupFolder configuration item that belongs to the MicrophoneGroup
        /// configuration item.
        /// </summary>
		public MicrophoneGroupFolder MicrophoneGroupFolder
        {
            get
            {
                // The child list is fetched again here, independently of the MicrophoneFolder
                // property.
                VideoOS.ConfigurationApi.ClientService.ConfigurationItem[] subItems = Wrapper.Children();
                foreach (VideoOS.ConfigurationApi.ClientService.ConfigurationItem child in subItems)
                {
                    if (child.ItemType == "MicrophoneGroupFolder")
                    {
						return new MicrophoneGroupFolder(ServerId, child);
                    }
                }
                // Null when no MicrophoneGroupFolder child exists, so callers must check before
                // descending into nested groups.
                return null;
            }
        }

        /// <summary>
        /// No documentation for this generated item
        /// </summary>
		[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string Id
        {
			get
			{
                return Wrapper.GetPropertyValue("Id");
			}
        }

        /// <summary>
        /// No documentation for this generated item
        /// </summary>
		[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public DateTime LastModified
        {
			get
			{
				// The initial value is overwritten by TryParse, which sets it to default on
				// failure anyway.
				DateTime datetimeValue = DateTime.MinValue;
				string propertyValue = Wrapper.GetPropertyValue("LastModified");
				// A missing or unparsable value yields DateTime.MinValue rather than throwing, so
				// MinValue means unknown, not a real time.
				if (DateTime.TryParse(propertyValue, out datetimeValue))
				{
					return datetimeValue;
				}
				return DateTime.MinValue;
			}
        }

        /// <summary>
        /// No documentation for this generated item
        /// </summary>
		[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool BuiltIn
        {
			get
			{
				string stringValue = Wrapper.GetPropertyValue("BuiltIn");
				bool boolValue = false;
				// Anything other than "True" or "False", ignoring case, including null, reads as
				// false.
				if (bool.TryParse(stringValue,out boolValue))
				{
					return boolValue;
				}
				return false;
			}
        }
	}
}
