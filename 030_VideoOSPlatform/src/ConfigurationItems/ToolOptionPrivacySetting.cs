/*
 * Presents the privacy setting tool option as two boolean properties stored as text in Wrapper.
 * Reads parse the text with bool.TryParse. Writes store bool.ToString and then set
 * Wrapper.IsDirty.
 */
using VideoOS.ConfigurationApi.ClientService;
using VideoOS.Platform;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <exclude />
	[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
	public class ToolOptionPrivacySetting : IConfigurationItem
    {
        /// <exclude/>
        public ToolOptionPrivacySetting(ServerId serverId, ConfigurationItem toolOptionPrivacySetting) : base(serverId, toolOptionPrivacySetting)
        {
        }
        /// <exclude/>
        public ToolOptionPrivacySetting(ServerId serverId, string path) : base(serverId, path)
        {
        }
        /// <exclude/>
        public ToolOptionPrivacySetting(FQID fqid) : base( fqid )
        {
        }
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		/// <exclude/>
		public bool CollectUsageDataEnabled
		{
		    get
		    {
				// bool.TryParse accepts "true" or "false" in any letter case, with surrounding
				// whitespace allowed. Null, empty or any other text reads as false, so a missing
				// value looks the same as a stored false.
				string value = Wrapper.GetPropertyValue("CollectUsageDataEnabled");
				bool result = default(bool);
				if (bool.TryParse(value,out result))
				{
					return result;
				}
				return default(bool);
			}
		    set
		    {
			    // bool.ToString writes "True" or "False", which the getter's TryParse reads back
			    // to the same value.
			    Wrapper.SetPropertyValue("CollectUsageDataEnabled", value.ToString());
			    Wrapper.IsDirty = true;
			}
		}

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		/// <exclude/>
		public bool CollectTelemetryEnabled
		{
		    get
		    {
				// Uses the same parse-or-false fallback as CollectUsageDataEnabled.
				string value = Wrapper.GetPropertyValue("CollectTelemetryEnabled");
				bool result = default(bool);
				if (bool.TryParse(value,out result))
				{
					return result;
				}
				return default(bool);
			}
		    set
		    {
			    Wrapper.SetPropertyValue("CollectTelemetryEnabled", value.ToString());
			    Wrapper.IsDirty = true;
			}
		}
    }
}
