/*
 * Wraps the hardware node of a main definition and serves as the entry point to the driver's
 * devices, events, settings and capabilities. Collections are built from the schema on first
 * access and cached, using the same check, lock and check-again pattern as the device definitions
 * this class creates. Driver name and version come from the main definition's driver node, and the
 * product id comes from a hardware setting found by type reference id. GetCapabilities resolves an
 * hwid against the hardware, its PTZ settings and its events.
 */
using System;
using System.Security.Cryptography.X509Certificates;

namespace VideoOS.Common.Integration.Definition
{
	public class HardwareDefinition
	{
		private MainDefinition mainDefinition;
		private Schema.hardwareType hardware;
		private HardwarePtzSettings ptzSettings;
		private DeviceDefinitionCollection deviceDefinitions;
		private CapabilitiesCollection capabilities;
		private EventDefinitionCollection events;
		private SettingsCollection settings;

		public HardwareDefinition(MainDefinition mainDefinition)
		{
			if (mainDefinition == null)
				throw new ArgumentNullException("mainDefinition");

			this.mainDefinition = mainDefinition;
			// Keeps the hardware node itself; every lazy collection below reads from this
			// reference.
			this.hardware = mainDefinition.Base.hardware;
		}

		public MainDefinition MainDefinition { get { return mainDefinition; } }
		public Schema.hardwareType Base { get { return hardware; } }

		public HardwareHwid Hwid { get { return new HardwareHwid(hardware.capabilities.hwid); } }
		public HardwarePtzSettings PtzSettings
		{
			get
			{
				// No PTZ node means null on every call, which IsPtzEnabledVideoServer treats as
				// not enabled.
				if (hardware.ptzsettings == null)
					return null;
				if (ptzSettings != null)
					return ptzSettings;
				lock (this)
				{
					if (ptzSettings != null)
						return ptzSettings;
					ptzSettings = new HardwarePtzSettings(mainDefinition, hardware.ptzsettings);
					return ptzSettings;
				}
			}
		}
		public bool IsPtzEnabledVideoServer()
		{
			return PtzSettings != null && PtzSettings.Enabled;
		}

		public bool MaxEventsSpecified()
		{
			// MaxEvents parses maxcount without checks, so this must be true before MaxEvents is
			// read.
			return (Base.events != null && Base.events.maxcount != null);
		}

		public int MaxEvents
		{
			get
			{
				// Invariant-culture parse; a maxcount that is not a number throws FormatException.
				return Int32.Parse(Base.events.maxcount, System.Globalization.CultureInfo.InvariantCulture);
			}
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
					if (hardware.supportedevents != null)
					{
						foreach (Schema.supportedeventType support in hardware.supportedevents)
						{
							// Resolved through the main definition's hardware event list; unknown
							// reference ids are dropped.
							Schema.eventType evt = mainDefinition.HardwareDefinition.Base.events.FindByReferenceId(support.eventreferenceid);
							if (evt != null)
								New.Add(new EventDefinition(mainDefinition, evt));
						}
					}
					events = New;
					return events;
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
					capabilities = new CapabilitiesCollection(mainDefinition, hardware.capabilities);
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
						foreach (Schema.settingsType s in mainDefinition.Base.properties)
						{
							// Hardware-level settings are the property set whose hwid is exactly
							// hardware, compared case-sensitively. The first such set wins, and an
							// empty collection is used when there is none.
							if (s.hwid == "hardware")
							{
								settings = new SettingsCollection(mainDefinition, s);
								break;
							}
						}
					}

					if (settings == null)
						settings = new SettingsCollection(mainDefinition, null);
					return settings;
				}
			}
		}

		public DeviceDefinitionCollection DeviceDefinitions
		{
			get
			{
				if (deviceDefinitions != null)
					return deviceDefinitions;
				lock (this)
				{
					if (deviceDefinitions != null)
						return deviceDefinitions;

					DeviceDefinitionCollection New = new DeviceDefinitionCollection();
					if (Base.devices != null)
					{
						foreach (Schema.deviceType device in Base.devices)
						{
							New.Add(new DeviceDefinition(mainDefinition, device));
						}
					}
					deviceDefinitions = New;
					return deviceDefinitions;
				}
			}
		}

		public DeviceDefinition GetDeviceDefinition(DeviceHwid hwid)
		{
			// Returns null instead of throwing when the collection has no entry for hwid.
			if (DeviceDefinitions.Contains(hwid))
				return DeviceDefinitions[hwid];
			return null;
		}

		public string Name { get { return mainDefinition.Base.driver.name; } }
		public string Version { get { return mainDefinition.Base.driver.version; } }
		public string VersionId { get { return mainDefinition.Base.driver.versionid; } }
		public string ProductId
		{
			get 
			{
				// Null when the hardware settings have no entry with the product id type
				// reference.
				Schema.settingType st = this.mainDefinition.Base.FindHardwareSettingByTypeReferenceId(TypeReferenceIds.ProductId);
				if (st == null)
					return null;
				return st.value;
			}
		}
		public bool SupportEvents
		{
			get
			{
				// Checks the hardware's own events first, then each device's events; reading them
				// builds and caches each collection as a side effect.
				if (Events.Count > 0)
					return true;
				foreach (DeviceDefinition device in this.DeviceDefinitions)
				{
					if (device.Events.Count > 0)
						return true;
				}
				return false;
			}
		}

		public CapabilitiesCollection GetCapabilities(Hwid hwid)
		{
			if (hwid == null)
				throw new ArgumentNullException("hwid");

			string hwidString = hwid.Text;

			// Order is the hardware hwid, then its PTZ settings, then each hardware event. Case is
			// ignored, and null means no match. Device hwids are not searched here;
			// DeviceDefinition.GetCapabilities covers those.
			if (String.Equals(Hwid.Text, hwidString, StringComparison.OrdinalIgnoreCase))
				return Capabilities;

			if (PtzSettings != null)
			{
				if (String.Equals(PtzSettings.Hwid.Text, hwidString, StringComparison.OrdinalIgnoreCase))
					return PtzSettings.Capabilities;
			}

			foreach (EventDefinition e in Events)
			{
				if (String.Equals(e.Hwid.Text, hwidString, StringComparison.OrdinalIgnoreCase))
					return e.Capabilities;
			}

			return null;
		}

		/// <summary>
		/// Falls back to the raw product id, or null when none is set, when no supported product id
		/// has a matching name.
		/// </summary>
		/// <summary>
		/// The display text of the current value of the capability whose type has the given reference id,
		/// or null when the hardware has no such capability.
		/// </summary>
		public string GetCapabilityDisplayValue(DriverSettings settings, Guid typeReferenceId)
		{
			return DefinitionUtility.GetCapabilityDisplayValue(this, settings, typeReferenceId);
		}

		public string ProductIdDisplayNameResolved()
		{
			// Names are compared with the product id ordinally and case-sensitively, and the first
			// matching entry wins.
			foreach (Schema.enumValueType et in this.mainDefinition.Base.GetSupportedProductIds())
			{
				if (String.Equals(ProductId, et.name, StringComparison.Ordinal))
					return et.displayname.Resolve();
			}
			return ProductId;
		}
	}
}
