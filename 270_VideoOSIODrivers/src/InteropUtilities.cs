/*
 * Helpers that reshape driver settings before they are applied to a device: building a settings
 * set from change events, stripping PTZ and read-only entries, and working out whether a change
 * needs a feed reset and how long to wait. Settings are grouped in sections named by hardware id
 * text, which each helper parses with Hwid.ParseHwid to look up the matching capability
 * definitions.
 */
using System;

using Microsoft.Win32;

namespace VideoOS.IO.Drivers
{
	using VideoOS.Common.Integration;
	using VideoOS.Common.Integration.Definition;

	internal static class InteropUtilities
	{
		public static DriverSettings CreateDriverSettingsFromSettingsChangedEvents(SettingChangedEventData[] events)
		{
			var result = new DriverSettings();

			// Events are applied in array order. Added and Modified both write ValueAfter, and
			// Deleted events are skipped, so the result never records a removal.
			foreach (SettingChangedEventData e in events)
			{
				switch (e.Action)
				{
					case SettingChangedAction.Added:
					case SettingChangedAction.Modified:
					{
						result.CreateOrUpdate(e.Section, e.Name, e.ValueAfter, e.Setting.TypeId);
						break;
					}

					case SettingChangedAction.Deleted:
					{
						// Removed settings are ignored.
						break;
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Removes every setting in this device's PTZ hardware id sections. Sets ptzSettingsChanged
		/// when any removed setting's type references the PTZ device id, COM port or protocol.
		/// </summary>
		public static void RemovePztSettings(DeviceDefinition deviceDefinition, DriverSettings deviceSettings, out bool ptzSettingsChanged)
		{
			ptzSettingsChanged = false;

			string[] hwidTexts = deviceSettings.GetSectionNames();
			foreach (var hwidText in hwidTexts)
			{
				var hwid = Hwid.ParseHwid(hwidText);
				if (deviceDefinition.IsHwidForThisDevice(hwid))
				{
					var caps = deviceDefinition.GetCapabilities(hwid);
					if (hwid is DevicePtzHwid)
					{
						var capNames = deviceSettings.GetSectionSettingNames(hwidText);
						foreach (var capName in capNames)
						{
							if (deviceDefinition.PtzSettings != null)
							{
								// A lookup that fails, such as a setting name with no PTZ
								// capability, is ignored, and the setting is still removed below.
								try
								{
									var refId = new Guid(deviceDefinition.PtzSettings.Capabilities[capName].TypeDefinition.Base.referenceid);
									ptzSettingsChanged |= (refId == TypeReferenceIds.PtzDeviceId || refId == TypeReferenceIds.PtzComPort || refId == TypeReferenceIds.PtzProtocol);
								}
								catch (OutOfMemoryException)
								{
									throw;
								}
								catch
								{
									// Ignore other exceptions
								}
							}

							deviceSettings.Remove(hwidText, capName);
						}
					}
				}
			}
		}

		public static void RemoveReadOnlySettings(MainDefinition mainDefinition, DriverSettings settings)
		{
			string[] hwidTexts = settings.GetSectionNames();
			foreach (var hwidText in hwidTexts)
			{
				var hwid = Hwid.ParseHwid(hwidText);
				var caps = mainDefinition.GetCapabilitiesByHwid(hwid);

				string[] capNames = settings.GetSectionSettingNames(hwidText);
				foreach (var capName in capNames)
				{
					// Only settings whose type access is read are removed; writable settings stay
					// in the section.
					if (caps[capName].TypeDefinition.Access == Common.Integration.Definition.Schema.access.read)
					{
						settings.Remove(hwidText, capName);
					}
				}
			}
		}

		public static void RemoveReadOnlySettings(DeviceDefinition deviceDefinition, DriverSettings deviceSettings)
		{
			RemoveReadOnlySettings(deviceDefinition.MainDefinition, deviceSettings);
		}

		/// <summary>
		/// Combines the results for this device's sections. The flag is true if any section needs a
		/// reset, and the wait is the largest section wait; for example, sections needing 500 and
		/// 2000 ms give 2000.
		/// </summary>
		public static void FindResetFeedRequirements(DeviceDefinition deviceDefinition, DriverSettings deviceSettings, out bool resetFeedRequired, out int resetWaitMilliseconds)
		{
			resetFeedRequired = false;
			resetWaitMilliseconds = 0;

			string[] hwidTexts = deviceSettings.GetSectionNames();
			foreach (var hwidText in hwidTexts)
			{
				var hwid = Hwid.ParseHwid(hwidText);
				if (deviceDefinition.IsHwidForThisDevice(hwid))
				{
					var caps = deviceDefinition.GetCapabilities(hwid);
					bool sectionResetFeedRequired;
					int sectionResetWaitMilliseconds;
					FindResetFeedRequirements(caps, deviceSettings, out sectionResetFeedRequired, out sectionResetWaitMilliseconds);
					resetFeedRequired |= sectionResetFeedRequired;
					resetWaitMilliseconds = Math.Max(resetWaitMilliseconds, sectionResetWaitMilliseconds);
				}
			}
		}

		public static void FindResetFeedRequirements(CapabilitiesCollection capabilities, DriverSettings driverSettings, out bool resetFeedRequired, out int resetWaitMilliseconds)
		{
			resetFeedRequired = false;
			resetWaitMilliseconds = 0;

			var hwidText = capabilities.Hwid.Text;
			var capabilityNames = driverSettings.GetSectionSettingNames(hwidText);
			foreach (var capabilityName in capabilityNames)
			{
				// Only capabilities that require a reset contribute their wait; a capability with
				// a wait but no reset flag is ignored.
				if (capabilities[capabilityName].ResetFeedRequired)
				{
					resetFeedRequired = true;
					resetWaitMilliseconds = Math.Max(resetWaitMilliseconds, capabilities[capabilityName].ResetWaitMilliseconds);
				}
			}
		}

		public static bool IsLegacyResetFeedEnabled()
		{
			try
			{
				// A missing key, a zero, or a non-integer value all give false.
				var regValue = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\VideoOS\DeviceDrivers", "ResetFeedOnSettingsChange", 0);
				if (regValue != null)
				{
					return ((int)regValue != 0);
				}
			}
			catch (OutOfMemoryException)
			{
				throw;
			}
			catch
			{
				// Ignore other exceptions
			}

			return false;
		}
	}
}
