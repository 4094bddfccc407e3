using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

using VideoOS.ConfigurationApi.ClientService;
using VideoOS.Platform.Proxy.ConfigApi;

namespace VideoOS.Platform.ConfigurationItems
{
	/// <summary>
	/// Each instance reads and writes one client profile's Advanced settings through Wrapper, keyed
	/// by the property-name strings below; those strings must match the server's names exactly.
	/// </summary>
	[ExcludeFromCodeCoverage]
	public class ClientProfileAdvancedChildItem : IConfigurationChildItem
	{
		/// <summary>
		/// Used when the item already comes from a parent's data, so it shares parentWrapper and
		/// does not load itself from the server.
		/// </summary>
		internal ClientProfileAdvancedChildItem(ServerId serverId,
			ConfigurationItem clientProfileAdvancedChildItem,
			ConfigurationApiItemWrapper parentWrapper)
			: base(serverId, clientProfileAdvancedChildItem, parentWrapper)
		{
		}

		/// <summary>
		/// Initializes a new instance of the ClientProfileAdvancedChildItem class.
		/// </summary>
		public ClientProfileAdvancedChildItem(ServerId serverId, string path) : base(serverId, path)
		{
		}

		/// <summary>
		/// Initializes a new instance of the ClientProfileAdvancedChildItem class.
		/// </summary>
		public ClientProfileAdvancedChildItem(FQID fqid) : base(fqid)
		{
		}

		/// <summary>
		/// Allowed values for AdvancedMaxDecodingThreads, as Wrapper reports them for this key; a
		/// value written to the setter below is expected to come from this dictionary.
		/// </summary>
		public Dictionary<string, string> AdvancedMaxDecodingThreadsValues
		{
			get { return Wrapper.GetEnumValues("AdvancedMaxDecodingThreads"); }
		}

		/// <summary>
		/// AdvancedMaxDecodingThreads is the "Advanced | MaxDecodingThreads" property of ClientProfileAdvanced.
		/// </summary>
		[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		public string AdvancedMaxDecodingThreads
		{
			get { return Wrapper.GetPropertyValue("AdvancedMaxDecodingThreads"); }
			// The value is passed to Wrapper unchecked against AdvancedMaxDecodingThreadsValues
			// and unchanged, null included.
			set
			{
				Wrapper.SetPropertyValue("AdvancedMaxDecodingThreads", value);
				// Any assignment marks the item as pending save, even one that writes back the
				// current value.
				Wrapper.IsDirty = true;
			}
		}

		/// <returns>True - MaxDecodingThreads is locked in Management Client by Locked status on server - not changeable</returns>
		[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		public bool AdvancedMaxDecodingThreadsLocked
		{
			// A missing, empty or unparseable stored value reads as false, so a setting with no
			// lock entry counts as unlocked.
			get
			{
				var value = Wrapper.GetPropertyValue("AdvancedMaxDecodingThreadsLocked");
				var result = false;
				// bool.TryParse ignores case and surrounding white space, so "true", "True" and "
				// TRUE " all read as locked.
				if (bool.TryParse(value, out result))
					return result;
				// Reached only when parsing fails, because result already holds false after a
				// failed TryParse.
				return false;
			}
			// The flag is stored as text, and the setter does not consult it; only the getter
			// reads it back.
			set
			{
				// bool.ToString() writes "True" or "False", which the getter's TryParse reads back
				// to the same value.
				Wrapper.SetPropertyValue("AdvancedMaxDecodingThreadsLocked", value.ToString());
				Wrapper.IsDirty = true;
			}
		}

		/// <summary>
		/// Allowed values for AdvancedDeinterlacing; the getter and setter below follow the same
		/// rules as AdvancedMaxDecodingThreads.
		/// </summary>
		public Dictionary<string, string> AdvancedDeinterlacingValues
		{
			get { return Wrapper.GetEnumValues("AdvancedDeinterlacing"); }
		}

		/// <summary>
		/// AdvancedDeinterlacing is the "Advanced | Deinterlacing" property of ClientProfileAdvanced.
		/// </summary>
		[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		public string AdvancedDeinterlacing
		{
			get { return Wrapper.GetPropertyValue("AdvancedDeinterlacing"); }
			set
			{
				Wrapper.SetPropertyValue("AdvancedDeinterlacing", value);
				Wrapper.IsDirty = true;
			}
		}

		/// <returns>True - Deinterlacing is locked in Management Client by Locked status on server - not changeable</returns>
		[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		public bool AdvancedDeinterlacingLocked
		{
			// Reads false on a missing or unparseable value, like
			// AdvancedMaxDecodingThreadsLocked.
			get
			{
				var value = Wrapper.GetPropertyValue("AdvancedDeinterlacingLocked");
				var result = false;
				if (bool.TryParse(value, out result))
					return result;
				return false;
			}
			set
			{
				Wrapper.SetPropertyValue("AdvancedDeinterlacingLocked", value.ToString());
				Wrapper.IsDirty = true;
			}
		}

		/// <summary>
		/// Allowed values for AdvancedVideoPlayerDiagnosticLevel, looked up under the same key the
		/// property uses.
		/// </summary>
		public Dictionary<string, string> AdvancedVideoPlayerDiagnosticLevelValues
		{
			get { return Wrapper.GetEnumValues("AdvancedVideoPlayerDiagnosticLevel"); }
		}

		/// <summary>
		/// AdvancedVideoPlayerDiagnosticLevel is the "Advanced | VideoPlayerDiagnosticLevel" property of ClientProfileAdvanced.
		/// </summary>
		[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		public string AdvancedVideoPlayerDiagnosticLevel
		{
			get { return Wrapper.GetPropertyValue("AdvancedVideoPlayerDiagnosticLevel"); }
			set
			{
				Wrapper.SetPropertyValue("AdvancedVideoPlayerDiagnosticLevel", value);
				Wrapper.IsDirty = true;
			}
		}

		/// <returns>True - VideoPlayerDiagnosticLevel is locked in Management Client by Locked status on server - not changeable</returns>
		[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		public bool AdvancedVideoPlayerDiagnosticLevelLocked
		{
			get
			{
				var value = Wrapper.GetPropertyValue("AdvancedVideoPlayerDiagnosticLevelLocked");
				var result = false;
				if (bool.TryParse(value, out result))
					return result;
				return false;
			}
			set
			{
				Wrapper.SetPropertyValue("AdvancedVideoPlayerDiagnosticLevelLocked", value.ToString());
				Wrapper.IsDirty = true;
			}
		}

		/// <summary>
		/// Allowed values for AdvancedVideoPlayerHardwareDecodingMode, looked up under the same key
		/// the property uses.
		/// </summary>
		public Dictionary<string, string> AdvancedVideoPlayerHardwareDecodingModeValues
		{
			get { return Wrapper.GetEnumValues("AdvancedVideoPlayerHardwareDecodingMode"); }
		}

		/// <summary>
		/// AdvancedVideoPlayerHardwareDecodingMode is the "Advanced | VideoPlayerHardwareDecodingMode" property of ClientProfileAdvanced.
		/// </summary>
		[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		public string AdvancedVideoPlayerHardwareDecodingMode
		{
			get { return Wrapper.GetPropertyValue("AdvancedVideoPlayerHardwareDecodingMode"); }
			set
			{
				Wrapper.SetPropertyValue("AdvancedVideoPlayerHardwareDecodingMode", value);
				Wrapper.IsDirty = true;
			}
		}

		/// <returns>True - VideoPlayerHardwareDecodingMode is locked in Management Client by Locked status on server - not changeable</returns>
		[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		public bool AdvancedVideoPlayerHardwareDecodingModeLocked
		{
			get
			{
				var value = Wrapper.GetPropertyValue("AdvancedVideoPlayerHardwareDecodingModeLocked");
				var result = false;
				if (bool.TryParse(value, out result))
					return result;
				return false;
			}
			set
			{
				Wrapper.SetPropertyValue("AdvancedVideoPlayerHardwareDecodingModeLocked", value.ToString());
				Wrapper.IsDirty = true;
			}
		}

		/// <summary>
		/// Allowed values for AdvancedAdaptiveStreaming, looked up under the same key the property
		/// uses.
		/// </summary>
		public Dictionary<string, string> AdvancedAdaptiveStreamingValues
		{
			get { return Wrapper.GetEnumValues("AdvancedAdaptiveStreaming"); }
		}

		/// <summary>
		/// AdvancedAdaptiveStreaming is the "Advanced | AdaptiveStreaming" property of ClientProfileAdvanced.
		/// </summary>
		[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		public string AdvancedAdaptiveStreaming
		{
			get { return Wrapper.GetPropertyValue("AdvancedAdaptiveStreaming"); }
			set
			{
				Wrapper.SetPropertyValue("AdvancedAdaptiveStreaming", value);
				Wrapper.IsDirty = true;
			}
		}

		/// <returns>True - AdaptiveStreaming is locked in Management Client by Locked status on server - not changeable</returns>
		[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		public bool AdvancedAdaptiveStreamingLocked
		{
			get
			{
				var value = Wrapper.GetPropertyValue("AdvancedAdaptiveStreamingLocked");
				var result = false;
				if (bool.TryParse(value, out result))
					return result;
				return false;
			}
			set
			{
				Wrapper.SetPropertyValue("AdvancedAdaptiveStreamingLocked", value.ToString());
				Wrapper.IsDirty = true;
			}
		}

		/// <summary>
		/// Allowed values for AdvancedTimeZone; AdvancedTimeZoneCustom below is a separate key with
		/// its own values and its own lock.
		/// </summary>
		public Dictionary<string, string> AdvancedTimeZoneValues
		{
			get { return Wrapper.GetEnumValues("AdvancedTimeZone"); }
		}

		/// <summary>
		/// AdvancedTimeZone is the "Advanced | TimeZone" property of ClientProfileAdvanced.
		/// </summary>
		[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		public string AdvancedTimeZone
		{
			get { return Wrapper.GetPropertyValue("AdvancedTimeZone"); }
			set
			{
				Wrapper.SetPropertyValue("AdvancedTimeZone", value);
				Wrapper.IsDirty = true;
			}
		}

		/// <returns>True - TimeZone is locked in Management Client by Locked status on server - not changeable</returns>
		[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		public bool AdvancedTimeZoneLocked
		{
			get
			{
				var value = Wrapper.GetPropertyValue("AdvancedTimeZoneLocked");
				var result = false;
				if (bool.TryParse(value, out result))
					return result;
				return false;
			}
			set
			{
				Wrapper.SetPropertyValue("AdvancedTimeZoneLocked", value.ToString());
				Wrapper.IsDirty = true;
			}
		}

		/// <summary>
		/// Allowed values for AdvancedTimeZoneCustom; setting this property does not change
		/// AdvancedTimeZone, and setting that one does not change this.
		/// </summary>
		public Dictionary<string, string> AdvancedTimeZoneCustomValues
		{
			get { return Wrapper.GetEnumValues("AdvancedTimeZoneCustom"); }
		}

		/// <summary>
		/// AdvancedTimeZoneCustom is the "Advanced | TimeZoneCustom" property of ClientProfileAdvanced.
		/// </summary>
		[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		public string AdvancedTimeZoneCustom
		{
			get { return Wrapper.GetPropertyValue("AdvancedTimeZoneCustom"); }
			set
			{
				Wrapper.SetPropertyValue("AdvancedTimeZoneCustom", value);
				Wrapper.IsDirty = true;
			}
		}

		/// <returns>True - TimeZoneCustom is locked in Management Client by Locked status on server - not changeable</returns>
		[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		public bool AdvancedTimeZoneCustomLocked
		{
			get
			{
				var value = Wrapper.GetPropertyValue("AdvancedTimeZoneCustomLocked");
				var result = false;
				if (bool.TryParse(value, out result))
					return result;
				return false;
			}
			set
			{
				Wrapper.SetPropertyValue("AdvancedTimeZoneCustomLocked", value.ToString());
				Wrapper.IsDirty = true;
			}
		}

		/// <summary>
		/// Allowed values for AdvancedMulticast, looked up under the same key the property uses.
		/// </summary>
		public Dictionary<string, string> AdvancedMulticastValues
		{
			get { return Wrapper.GetEnumValues("AdvancedMulticast"); }
		}

		/// <summary>
		/// AdvancedMulticast is the "Advanced | Multicast" property of ClientProfileAdvanced.
		/// </summary>
		[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		public string AdvancedMulticast
		{
			get { return Wrapper.GetPropertyValue("AdvancedMulticast"); }
			set
			{
				Wrapper.SetPropertyValue("AdvancedMulticast", value);
				Wrapper.IsDirty = true;
			}
		}

		/// <returns>True - Multicast is locked in Management Client by Locked status on server - not changeable</returns>
		[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		public bool AdvancedMulticastLocked
		{
			get
			{
				var value = Wrapper.GetPropertyValue("AdvancedMulticastLocked");
				var result = false;
				if (bool.TryParse(value, out result))
					return result;
				return false;
			}
			set
			{
				Wrapper.SetPropertyValue("AdvancedMulticastLocked", value.ToString());
				Wrapper.IsDirty = true;
			}
		}
	}
}
