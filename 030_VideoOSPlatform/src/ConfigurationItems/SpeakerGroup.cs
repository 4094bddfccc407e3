using System;
using System.Diagnostics.CodeAnalysis;
using VideoOS.ConfigurationApi.ClientService;
using VideoOS.Platform.Util;
namespace VideoOS.Platform.ConfigurationItems
{
	/// <summary>
	/// SpeakerGroup contains all the information about a speaker group.
	/// </summary>
	[ExcludeFromCodeCoverage]
	public class SpeakerGroup : IConfigurationItem
	{
		/// <summary>
		/// All items must be based on a ConfigurationItem
		/// </summary>
		/// <param name="serverId">The ServerId this item belongs to</param>
		/// <param name="speakerGroup">The CM item</param>
		public SpeakerGroup(ServerId serverId, ConfigurationItem speakerGroup) : base (serverId, speakerGroup) {}

        /// <summary>
		/// All items must be based on a ConfigurationItem
		/// </summary>
		/// <param name="serverId">The ServerId this item belongs to</param>
		/// <param name="path">CM path</param>
		public SpeakerGroup(ServerId serverId, string path) : base(serverId, path) {}

        /// <summary>
		/// All items must be based on a FQID
		/// </summary>
		/// <param name="fqid">The FQID this item belongs to</param>
		public SpeakerGroup(FQID fqid) : base(fqid) {}

		/// <summary>
		/// SpeakerFolder..
		/// </summary>
		public SpeakerFolder SpeakerFolder
		{
			get
			{
				// This returns the first child of this type, or null if there is none. Each read
				// enumerates Children() again and returns a new instance.
				foreach (ConfigurationItem item in Wrapper.Children())
				{
					if (item.ItemType == "SpeakerFolder")
						return new SpeakerFolder(ServerId, item);
				}
				return null;
			}
		}

		/// <summary>
		/// SpeakerGroupFolder..
		/// </summary>
		public SpeakerGroupFolder SpeakerGroupFolder
		{
			get
			{
				foreach (ConfigurationItem item in Wrapper.Children())
				{
					if (item.ItemType == "SpeakerGroupFolder")
						return new SpeakerGroupFolder(ServerId, item);
				}
				return null;
			}
		}

		/// <summary>
		/// The Id property is internally generated, automatically created when new device group record is set up.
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
		/// The LastModified property keeps track of when the device group record was modified.
		/// </summary>
		[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		public DateTime LastModified
		{
			get
			{
                DateTime dt;
                // When the stored text is missing or does not parse in the current culture, the
                // result is DateTime.MinValue.
                if (DateTime.TryParse( Wrapper.GetPropertyValue("LastModified"), out dt ) )
                    return dt;
                return DateTime.MinValue;
			}
		}
		/// <summary>
		/// The BuiltIn Id property describes building-in.
		/// </summary>
		[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		public bool BuiltIn
		{
			get
			{
                // This is false both when BuiltIn is false and when it is missing or unparsable.
                // There is no setter.
                string val = Wrapper.GetPropertyValue("BuiltIn");
                bool valBool = false;
                if (bool.TryParse(val, out valBool))
                    return valBool;
                return false;
			}
		}

	}
}
