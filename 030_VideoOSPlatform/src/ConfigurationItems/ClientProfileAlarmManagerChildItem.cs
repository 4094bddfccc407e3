using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

using VideoOS.ConfigurationApi.ClientService;
using VideoOS.Platform.Proxy.ConfigApi;

namespace VideoOS.Platform.ConfigurationItems
{
	/// <summary>
	/// Each instance reads and writes one client profile's AlarmManager settings through Wrapper,
	/// using the same string-keyed pattern as the Advanced item.
	/// </summary>
	[ExcludeFromCodeCoverage]
	public class ClientProfileAlarmManagerChildItem : IConfigurationChildItem
	{
		/// <summary>
		/// Shares parentWrapper with the parent item instead of loading this item by itself.
		/// </summary>
		internal ClientProfileAlarmManagerChildItem(ServerId serverId,
			ConfigurationItem clientProfileAlarmManagerChildItem,
			ConfigurationApiItemWrapper parentWrapper)
			: base(serverId, clientProfileAlarmManagerChildItem, parentWrapper)
		{
		}

		/// <summary>
		/// Initializes a new instance of the ClientProfileAlarmManagerChildItem class.
		/// </summary>
		public ClientProfileAlarmManagerChildItem(ServerId serverId, string path) : base(serverId, path)
		{
		}

		/// <summary>
		/// Initializes a new instance of the ClientProfileAlarmManagerChildItem class.
		/// </summary>
		public ClientProfileAlarmManagerChildItem(FQID fqid) : base(fqid)
		{
		}

		/// <summary>
		/// Allowed values for AlarmManagerShowDesktopNotifications; the setter below passes values
		/// through without checking them against this dictionary.
		/// </summary>
		public Dictionary<string, string> AlarmManagerShowDesktopNotificationsValues
		{
			get { return Wrapper.GetEnumValues("AlarmManagerShowDesktopNotifications"); }
		}

		/// <summary>
		/// AlarmManagerShowDesktopNotifications is the "AlarmManager | ShowDesktopNotifications" property of ClientProfileAlarmManager.
		/// </summary>
		[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		public string AlarmManagerShowDesktopNotifications
		{
			get { return Wrapper.GetPropertyValue("AlarmManagerShowDesktopNotifications"); }
			set
			{
				Wrapper.SetPropertyValue("AlarmManagerShowDesktopNotifications", value);
				// Any assignment marks the item as pending save, even when the value is unchanged.
				Wrapper.IsDirty = true;
			}
		}

		/// <returns>True - ShowDesktopNotifications is locked in Management Client by Locked status on server - not changeable</returns>
		[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		public bool AlarmManagerShowDesktopNotificationsLocked
		{
			// A missing, empty or unparseable stored value reads as false, meaning unlocked.
			get
			{
				var value = Wrapper.GetPropertyValue("AlarmManagerShowDesktopNotificationsLocked");
				var result = false;
				if (bool.TryParse(value, out result))
					return result;
				return false;
			}
			set
			{
				// Stored as "True" or "False"; this setter does not consult the lock state.
				Wrapper.SetPropertyValue("AlarmManagerShowDesktopNotificationsLocked", value.ToString());
				Wrapper.IsDirty = true;
			}
		}

		/// <summary>
		/// Allowed values for AlarmManagerPlaySoundNotifications, looked up under the same key the
		/// property uses.
		/// </summary>
		public Dictionary<string, string> AlarmManagerPlaySoundNotificationsValues
		{
			get { return Wrapper.GetEnumValues("AlarmManagerPlaySoundNotifications"); }
		}

		/// <summary>
		/// AlarmManagerPlaySoundNotifications is the "AlarmManager | PlaySoundNotifications" property of ClientProfileAlarmManager.
		/// </summary>
		[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		public string AlarmManagerPlaySoundNotifications
		{
			get { return Wrapper.GetPropertyValue("AlarmManagerPlaySoundNotifications"); }
			set
			{
				Wrapper.SetPropertyValue("AlarmManagerPlaySoundNotifications", value);
				Wrapper.IsDirty = true;
			}
		}

		/// <returns>True - PlaySoundNotifications is locked in Management Client by Locked status on server - not changeable</returns>
		[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		public bool AlarmManagerPlaySoundNotificationsLocked
		{
			// Same parsing as above: only text that bool.TryParse accepts as true reports the
			// setting as locked.
			get
			{
				var value = Wrapper.GetPropertyValue("AlarmManagerPlaySoundNotificationsLocked");
				var result = false;
				if (bool.TryParse(value, out result))
					return result;
				return false;
			}
			set
			{
				Wrapper.SetPropertyValue("AlarmManagerPlaySoundNotificationsLocked", value.ToString());
				Wrapper.IsDirty = true;
			}
		}
	}
}
