/*
 * Wraps one device node of the parsed driver schema and exposes its parts as definition objects
 * that are built on first use. Each lazy getter checks its cache field, then locks the instance
 * and checks again before building. Concurrent first callers therefore share one collection, and
 * later reads skip the lock. The hwid text in the schema node ties the parts together: Settings
 * matches it against the main definition's property sets, and GetCapabilities and
 * IsHwidForThisDevice compare other hwids against it. Events are resolved through the main
 * definition's hardware-level event list.
 */
using System;
using System.Xml.Serialization;
using System.Security.Cryptography.X509Certificates;

namespace VideoOS.Common.Integration.Definition
{
	public class DeviceDefinition : IDeviceHwid
	{
		private MainDefinition mainDefinition;
		private Schema.deviceType device;

		private DevicePtzSettings ptzSettings2;
		private StreamDefinitionCollection streams;
		private StreamCombinationsCollection streamCombinations;
		private MetadataItemDefinitionCollection metadataItems;
		private CapabilitiesCollection capabilities;
		private SettingsCollection settings;
		private EventDefinitionCollection events;

		public MainDefinition MainDefinition { get { return mainDefinition; } }
		public Schema.deviceType Base { get { return device; } }
		private DevicePtzSettings ptzSettings
        {
			get { return ptzSettings2; }
            set { ptzSettings2 = value; }
        }

		public DeviceDefinition(MainDefinition mainDefinition, Schema.deviceType device)
		{
			this.mainDefinition = mainDefinition;
			this.device = device;
		}

		public DeviceHwid Hwid
		{
			// A new DeviceHwid is parsed from the stored text on every read; only the setter
			// changes the stored value.
			get { return new DeviceHwid(device.capabilities.hwid); }
			set
			{
				if (value == null)
					throw new ArgumentNullException("value");
				device.capabilities.hwid = value.Text;
			}
		}

		public DevicePtzSettings PtzSettings
		{
			get
			{
				// When the device has no PTZ node this returns null without caching anything, so
				// the check runs on every call.
				if (device.ptzsettings == null)
					return null;
				if (ptzSettings != null)
					return ptzSettings;
				lock (this)
				{
					if (ptzSettings != null)
						return ptzSettings;
					ptzSettings = new DevicePtzSettings(mainDefinition, device.ptzsettings);
					return ptzSettings;
				}
			}
		}

		public CapabilitiesCollection Capabilities
		{
			get
			{
				if (capabilities != null)
					return capabilities;
				lock (this)
				{
					if (capabilities != null)
						return capabilities;
					capabilities = new CapabilitiesCollection(mainDefinition, device.capabilities);
					return capabilities;
				}
			}
		}

		public SettingsCollection Settings
		{
			get
			{
				if (settings != null)
					return settings;
				lock (this)
				{
					if (settings != null)
						return settings;

					// Find the settingsType
					if (mainDefinition.Base.properties != null)
					{
						// The first property set whose hwid equals this device's hwid text exactly
						// (ordinal, case-sensitive) wins. The match uses the hwid at first access,
						// and the cached result is kept even if Hwid is changed later.
						foreach (Schema.settingsType s in mainDefinition.Base.properties)
						{
							if (String.Equals(s.hwid, Hwid.Text, StringComparison.Ordinal))
							{
								settings = new SettingsCollection(mainDefinition, s);
								break;
							}
						}
					}

					// With no matching set the collection is built over null, so callers always
					// get a non-null SettingsCollection.
					if (settings == null)
						settings = new SettingsCollection(mainDefinition, null);
					return settings;
				}
			}
		}

		public StreamDefinitionCollection Streams
		{
			get
			{
				if (streams != null)
					return streams;
				lock (this)
				{
					if (streams != null)
						return streams;

					// The collection is filled in a local and assigned to the field only after
					// every stream has been added; each StreamDefinition gets this device as its
					// parent.
					StreamDefinitionCollection New = new StreamDefinitionCollection();
					if (device.streams != null)
					{
						// A missing streams node yields an empty collection, which is cached like
						// any other.
						foreach (Schema.streamType s in device.streams)
						{
							New.Add(new StreamDefinition(this, s));
						}
					}
					streams = New;
					return streams;
				}
			}
		}

		public StreamCombinationsCollection StreamCombinations
		{
			get
			{
				if (streamCombinations != null)
					return streamCombinations;
				lock (this)
				{
					if (streamCombinations != null)
						return streamCombinations;

					StreamCombinationsCollection New = new StreamCombinationsCollection();
					if (device.supportedstreamtypes != null)
					{
						foreach (Schema.supportedstreamtypeType s in device.supportedstreamtypes)
						{
							New.Add(new StreamCombinations(this, s));
						}
					}
					streamCombinations = New;
					return streamCombinations;
				}
			}
		}

		public MetadataItemDefinitionCollection MetadataItems
		{
			get
			{
				if (metadataItems != null)
					return metadataItems;
				lock (this)
				{
					if (metadataItems != null)
						return metadataItems;

					MetadataItemDefinitionCollection New = new MetadataItemDefinitionCollection();
					if (device.metadataitems != null)
					{
						foreach (Schema.metadataitemType s in device.metadataitems)
						{
							New.Add(new MetadataItemDefinition(this, s));
						}
					}
					metadataItems = New;
					return metadataItems;
				}
			}
		}

		public bool IsMultipleStreamsSupported()
		{
			// The allowedconcurrent counts are summed separately for each combination. For
			// example, counts 1 and 1 give 2 and return true, while a single count of 1 gives 1
			// and moves on to the next combination. Counts are parsed as invariant-culture
			// integers, so non-numeric text throws.
			foreach (StreamCombinations item in StreamCombinations) {
                if (item.Base.allowedconcurrent != null)
                {
                    int streamcount = 0;
                    foreach (Schema.streamcountType count in item.Base.allowedconcurrent)
                    {
                        streamcount += Convert.ToInt32(count.value, System.Globalization.CultureInfo.InvariantCulture);
                    }
                    if (streamcount > 1)
                        return true;
                }
			}
			return false;
		}

		public EventDefinitionCollection Events
		{
			get
			{
				if (events != null)
					return events;
				lock (this)
				{
					if (events != null)
						return events;

					EventDefinitionCollection New = new EventDefinitionCollection();
					if (device.supportedevents != null)
					{
						foreach (Schema.supportedeventType support in device.supportedevents)
						{
							// A supported event only holds a reference id, so the event itself is
							// looked up in the hardware's event list; ids with no match are
							// skipped.
							Schema.eventType evt = mainDefinition.HardwareDefinition.Base.events.FindByReferenceId(support.eventreferenceid);
							if(evt != null)
								New.Add(new EventDefinition(mainDefinition, evt));
						}
					}
					events = New;
					return events;
				}
			}
		}

		public bool IsHwidForThisDevice(Hwid hwid)
		{
			// Matches on type and device index only. A DeviceHwid or DevicePtzHwid must share Type
			// and Index, and a StreamHwid must share Type and DeviceIndex. Any other kind, or
			// null, gives false.
			DeviceHwid deviceHwid = Hwid;
			DeviceHwid devHwid = (hwid as DeviceHwid);
			if (devHwid != null)
				return devHwid.Type == deviceHwid.Type && devHwid.Index == deviceHwid.Index;
			DevicePtzHwid ptzHwid = (hwid as DevicePtzHwid);
			if (ptzHwid != null)
				return ptzHwid.Type == deviceHwid.Type && ptzHwid.Index == deviceHwid.Index;
			StreamHwid streamHwid = (hwid as StreamHwid);
			return streamHwid != null && streamHwid.Type == deviceHwid.Type && streamHwid.DeviceIndex == deviceHwid.Index;
		}

		public CapabilitiesCollection GetCapabilities(Hwid hwid)
		{
			if (hwid == null)
				throw new ArgumentNullException("hwid");

			string hwidString = hwid.Text;

			// Search order is the device hwid, then its PTZ settings, then each stream. Comparison
			// ignores case, the first match wins, and null is returned when nothing matches.
			if (String.Equals(Hwid.Text, hwidString, StringComparison.OrdinalIgnoreCase))
				return Capabilities;

			if (PtzSettings != null)
			{
				if (String.Equals(PtzSettings.Hwid.Text, hwidString, StringComparison.OrdinalIgnoreCase))
					return PtzSettings.Capabilities;
			}

			foreach (StreamDefinition stream in Streams)
			{
				if (String.Equals(stream.Hwid.Text, hwidString, StringComparison.OrdinalIgnoreCase))
					return stream.Capabilities;
			}

			return null;
		}
	}
}
