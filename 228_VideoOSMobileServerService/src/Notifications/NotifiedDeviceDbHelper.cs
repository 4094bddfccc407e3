/*
 * Reads, writes, migrates and removes per-device notification settings kept in a flat string
 * dictionary whose keys have the form "NotifiedDevicesConfig.{deviceId}.{property}".
 * GetAllDeviceKeys pairs each legacy property name with its full key. UpdateDRARIVELSettings uses
 * that name to pick a renderer from NotifiedDeviceToDBMap, and RemoveDRARIVELSettings deletes the
 * same key set. The other helpers drop empty values, turn Enabled flags into DeviceState values,
 * list the device ids present and read one value. The editing helpers change the caller's
 * dictionary in place and return whether anything changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
using VideoOS.Mobile.Portable.Utilities;

namespace VideoOS.Mobile.Server.Service.Notifications
{
    /// <summary>
    /// Helpers for the legacy per-device mobile settings ({deviceId}.SID etc.) kept in the configuration.
    /// </summary>
    internal class NotifiedDeviceDbHelper
    {
        /// <summary>
        /// Maps each legacy per-device setting to a function that renders its current value from a
        /// NotifiedDevice. Used by UpdateDRARIVELSettings.
        /// </summary>
        internal static Dictionary<string, Func<NotifiedDevice, string>> NotifiedDeviceToDBMap =
            new Dictionary<string, Func<NotifiedDevice, string>>
            {   // Legacy settings
                { "SID", d => d.UserIdentity },
                { "Username", d => d.UserName },
                { "DeviceName", d => d.DeviceName },
                { "DeviceState", d => d.State.ToString() },
                { "Settings", d => d.Settings.ToString() },
                // State-changed timestamp
                { "StateChangedTimestamp", d => TimeConverter.ToMilisecString(d.LastEditDeviceState) }
            };

        /// <summary>
        /// These builders produce the same strings as GetDeviceKey with a fixed property name; for
        /// example, SidKey(id) equals GetDeviceKey(id, "SID").
        /// </summary>
        internal static string UserNameKey(Guid deviceId)
        {
            return $"NotifiedDevicesConfig.{deviceId}.Username";
        }

        internal static string DeviceNameKey(Guid deviceId)
        {
            return $"NotifiedDevicesConfig.{deviceId}.DeviceName";
        }

        internal static string DeviceStateKey(Guid deviceId)
        {
            return $"NotifiedDevicesConfig.{deviceId}.DeviceState";
        }

        internal static string SettingsKey(Guid deviceId)
        {
            return $"NotifiedDevicesConfig.{deviceId}.Settings";
        }

        internal static string SidKey(Guid deviceId)
        {
            return $"NotifiedDevicesConfig.{deviceId}.SID";
        }

        internal static string StateChangedKey(Guid deviceId)
        {
            return $"NotifiedDevicesConfig.{deviceId}.StateChangedTimestamp";
        }

        internal static Dictionary<string, string> GetAllDeviceKeys(Guid deviceId)
        {
            // Each key here is also a key of NotifiedDeviceToDBMap, which UpdateDRARIVELSettings
            // indexes with it, so a name missing from the map would throw KeyNotFoundException.
            // StateChangedTimestamp is not listed, so the update and remove helpers leave that key
            // alone.
            return new Dictionary<string, string>
            {   // Legacy settings
                { "SID", GetDeviceKey(deviceId, "SID")},
                { "Username", GetDeviceKey(deviceId, "Username")},
                { "DeviceName", GetDeviceKey(deviceId, "DeviceName")},
                { "DeviceState", GetDeviceKey(deviceId, "DeviceState")},
                { "Settings", GetDeviceKey(deviceId, "Settings")}
            };
        }

        /// <summary>
        /// Add/Update Notification device in configDB.<br/>
        /// </summary>
        /// <param name="device">Device to store</param>
        /// <param name="settings">to store as NotifiedDevice. Key = field/propertyName, value = Value of Field/Property</param>
        internal static bool UpdateDRARIVELSettings(NotifiedDevice device, Dictionary<string, string> settings)
        {
            var changed = false;
            foreach (var keyPair in GetAllDeviceKeys(device.DeviceId))
            {   // Assert all keys are there
                // A missing key is added with the device's current value, so after the loop all
                // five legacy keys exist for the device.
                if (!settings.ContainsKey(keyPair.Value))
                {
                    settings[keyPair.Value] = NotifiedDeviceToDBMap[keyPair.Key](device);
                    changed = true;
                }
                else
                {   // check whether anything changed
                    var value = NotifiedDeviceToDBMap[keyPair.Key](device);
                    // For example, if the stored DeviceState is "Authorized" and device.State is
                    // now Discarded, the value is overwritten with "Discarded" and the method
                    // reports a change. Equal values leave the entry and the flag untouched.
                    if (!settings[keyPair.Value].Equals(value))
                    {
                        settings[keyPair.Value] = value;
                        changed = true;
                    }
                }
            }

            return changed;
        }

        /// <summary>
        /// Remove all keys related to NotifiedDevice settings for a given device.
        /// </summary>
        /// <param name="deviceId">device to remove settings for</param>
        /// <param name="settings">to delete from. Key = field/propertyName, value = Value of Field/Property</param>
        internal static bool RemoveDRARIVELSettings(Guid deviceId, Dictionary<string, string> settings)
        {
            var changed = false;
            foreach (var keyPair in GetAllDeviceKeys(deviceId))
            {
                // Absent keys are skipped, so removing a device that has no stored settings
                // returns false.
                if (settings.ContainsKey(keyPair.Value))
                {
                    settings.Remove(keyPair.Value);
                    changed = true;
                }
            }

            return changed;
        }

        /// <summary>
        /// Remove all notified-device keys holding an empty string value
        /// </summary>
        /// <param name="settings">to clean</param>
        internal static bool RemoveEmptyFields(Dictionary<string, string> settings)
        {
            var changed = false;
            // The matches are copied with ToArray before any entry is removed, because removing
            // from a Dictionary while enumerating it throws InvalidOperationException. Only an
            // exactly empty value counts; whitespace is kept.
            foreach (var keyPair in settings.Where(prop => prop.Key.StartsWith("NotifiedDevicesConfig."))
                                      .Where(prop => prop.Value == string.Empty).ToArray())
            {
                settings.Remove(keyPair.Key);
                changed = true;
            }

            return changed;
        }

        /// <summary>
        /// Migrates the {deviceId}.Enabled flags into the corresponding {deviceId}.DeviceState keys.
        /// </summary>
        internal static bool UpdateDeviceEnabledToDeviceState(Dictionary<string, string> settings)
        {
            var changed = false;
            // The matches are copied for the same reason, since the loop both adds and removes
            // entries.
            foreach (var keyPair in GetAllDeviceKeysPerProperty(settings, "Enabled").ToArray())
            {
                // A value that is not "true" or "false" (case-insensitive) is skipped, and its
                // Enabled key stays in place.
                if (!bool.TryParse(keyPair.Value, out var isEnabled))
                    continue;

                // For example, "NotifiedDevicesConfig.{id}.Enabled" = "true" becomes
                // "NotifiedDevicesConfig.{id}.DeviceState" = "Authorized", and "false" becomes
                // "Discarded". Any existing DeviceState value is overwritten.
                var deviceStateKey = keyPair.Key.Replace(".Enabled", ".DeviceState");
                var deviceState = isEnabled ? DeviceState.Authorized.ToString() : DeviceState.Discarded.ToString();
                settings[deviceStateKey] = deviceState;
                settings.Remove(keyPair.Key);
                changed = true;
            }

            return changed;
        }

        private static IEnumerable<KeyValuePair<string, string>> GetAllDeviceKeysPerProperty(Dictionary<string, string> settings, string propertyName)
        {
            // The leading dot in the suffix means only a whole final segment matches, so a
            // property such as "XEnabled" is not picked up.
            return settings.Where(prop => prop.Key.StartsWith("NotifiedDevicesConfig.") && prop.Key.EndsWith($".{propertyName}"));
        }

        public static List<Guid> GetDevicesIds(Dictionary<string, string> settings)
        {
            var deviceIds = new List<Guid>();
            // A null dictionary yields an empty list rather than an exception.
            if (settings == null)
            {
                return deviceIds;
            }

            // Trace: "NotifiedDevicesConfig.{guid}.Username" is cut after its last dot to
            // "NotifiedDevicesConfig.{guid}.", duplicates are merged, then the prefix and trailing
            // dot are stripped and the Guid is parsed. Entries with empty or whitespace values are
            // ignored, so a device holding only such values is not listed. A middle segment that
            // is not a Guid makes the constructor throw FormatException.
            deviceIds = settings.Where(kvp => kvp.Key.StartsWith("NotifiedDevicesConfig.") && !string.IsNullOrWhiteSpace(kvp.Value))
                .Select(kvp => kvp.Key.Substring(0, kvp.Key.LastIndexOf('.') + 1))
                .Distinct()
                .Select(s => new Guid(s.Substring("NotifiedDevicesConfig.".Length, s.Length - "NotifiedDevicesConfig.".Length - 1)))
                .ToList();

            return deviceIds;
        }

        public static string GetDeviceKey(Guid deviceId, string keyName)
        {
            return $"NotifiedDevicesConfig.{deviceId}.{keyName}";
        }

        public static string GetValue(Dictionary<string, string> settings, Guid deviceId, string settingName)
        {
            string settingValue = null;
            if (settings != null)
            {
                // This is a linear scan. When no key matches, FirstOrDefault returns a default
                // pair whose Value is null, so a missing key and a key with an empty value both
                // return null.
                var match = settings.FirstOrDefault(kvp => kvp.Key.Equals(GetDeviceKey(deviceId, settingName)));
                if (!string.IsNullOrEmpty(match.Value))
                {
                    settingValue = match.Value;
                }
            }

            return settingValue;
        }
    }
}
