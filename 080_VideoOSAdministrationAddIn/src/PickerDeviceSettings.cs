using System;
using System.Globalization;
using System.Collections.Generic;
using System.Windows.Forms;

using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Rule;

using VideoOS.Administration.AddIn.Properties;
using VideoOS.Administration.Client;
using VideoOS.Common.Integration.Definition;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// Used when selecting one or several IDeviceDefinitionItem'ed items in IDataDefinitionManager Manager
    /// </summary>
    public class PickerDeviceSettings : IPicker
    {
        private ConfigurationManager configurationManager;
        private string selectedDevices;

        /// <summary>
        /// Create a filtered selection, e.g. Select Speaker in the My devices Configuration 
        /// </summary>
        /// <param name="configurationManager">ConfigurationManager for calls to getSensorDevices</param>
        /// <param name="selectedDevices">Only display the selected devices</param>
        public PickerDeviceSettings(ConfigurationManager configurationManager, string selectedDevices)
        {
            this.configurationManager = configurationManager;
            this.selectedDevices = selectedDevices;
        }

        /// <summary>
        /// <see cref="IPicker.GetChoice"/>
        /// </summary>
        public string GetChoice(string selection)
        {
            // The selection passed in is the stored settings XML, while the device scope always
            // comes from the selectedDevices source XML given at construction.
            SourcesHelper sources = RuleXmlHelper.SourceXmlToLists(selectedDevices);
            Device[] sourceArray = null;
            using (new WaitCursor())
            {
                // Group IDs are expanded into their member devices here, so the checks below count
                // real devices, not groups.
                sourceArray = GetExpandedDeviceArray(sources.SourceListAsGuids, sources.GroupListAsGuids);
            }

            // An empty scope gives an empty string, which clears the stored settings. Too many
            // devices instead keeps the old selection unchanged.
            if ((sourceArray == null) || (sourceArray.Length == 0))
            {
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxPickerNoDevicesSelected, null);
                return string.Empty;
            }
            else if (sourceArray.Length > AdminConfig.GetMaxNoDevicesInCommonDisplay)
            {
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, string.Format(CultureInfo.CurrentCulture, AddInResources.MsgBoxPickerTooManyDevicesSelected, AdminConfig.GetMaxNoDevicesInCommonDisplay), null);
                return selection;
            }

            using (new WaitCursor())
            {
                // Hardware definitions must be loaded before the dialog opens, because the dialog
                // builds its settings from those definitions.
                configurationManager.EnsureHardwareDefinitionLoadedByDevices(sourceArray);
            }

            string retString = selection;
            using (DialogDeviceSettings dlgSettings = new DialogDeviceSettings(sourceArray))
            {
                if (!string.IsNullOrEmpty(selection))
                {
                    // The existing selection is loaded into the dialog so the user edits the
                    // stored values rather than starting from defaults.
                    dlgSettings.Settings = new MultiDriverSettings(selection);
                }
                if (dlgSettings.ShowDialog() == DialogResult.OK)
                {
                    // An OK with no sections saves an empty string, not an empty settings XML, so
                    // ValidateSelectionExists later reports the selection as missing.
                    if ((dlgSettings.Settings == null) || (dlgSettings.Settings.GetSectionNames().Length == 0))
                    {
                        retString = "";
                    }
                    else
                    {
                        retString = dlgSettings.Settings.SaveAsXml();
                    }
                }
            }
            return retString;
        }

        /// <summary>
        /// <see cref="IPicker.GetDisplayString"/>
        /// </summary>
        public string GetDisplayString(string selection)
        {
            string str = "";

            SourcesHelper sources = RuleXmlHelper.SourceXmlToLists(selectedDevices);
            // Only one device is used to resolve section and setting names, so names are taken
            // from that device's definition even when several devices are in scope.
            Device device = FindFirstDevice(sources.SourceListAsGuids, sources.GroupListAsGuids);
            // If no device can be found, the result is an empty string, even when the selection
            // holds settings.
            if (device != null)
            {
                MultiDriverSettings settings = new MultiDriverSettings(selection);

                string[] sectionNames = settings.GetSectionNames();
                foreach (string sectionKey in sectionNames)
                {
                    string[] itemNames = settings.GetSectionSettingNames(sectionKey);
                    for (int i = 0; i < itemNames.Length; i++)
                    {
                        string itemKey = itemNames[i];
                        // Entries are separated by a semicolon and two spaces. Two settings give
                        // "A.x: 1;  A.y: 2".
                        if (str.Length > 0)
                            str += ";  ";

                        string sectionname = AddInResources.PickerSettingsUnknownSectionDisplayName;
                        string settingname = AddInResources.PickerSettingsUnknownSettingDisplayName;
                        string settingvalue = AddInResources.PickerSettingsUnknownValueDisplayName;

                        CapabilitiesCollection capabilities = null;
                        // An empty section key holds the device-level capabilities. Any other key
                        // is a stream reference id in Guid form, and new Guid throws on text that
                        // is not a Guid.
                        if (sectionKey.Length == 0)
                        {
                            sectionname = AddInResources.PickerSettingsGeneralSectionDisplayName;
                            capabilities = device.Definition.Capabilities;
                        }
                        else
                        {
                            // If the stream is no longer in the definition, the section keeps the
                            // unknown-section name and the setting and value stay unresolved.
                            StreamDefinition stream = device.Definition.Streams.FindByReferenceId(new Guid(sectionKey));
                            if (stream != null)
                            {
                                sectionname = stream.Base.displayname.Resolve();
                                capabilities = stream.Capabilities;
                            }
                        }

                        CapabilityDefinition capability = null;
                        if (capabilities != null)
                        {
                            // Item keys must also be Guid text. They are matched against each
                            // capability's type reference id.
                            Guid itemGuid = new Guid(itemKey);
                            foreach (CapabilityDefinition c in capabilities)
                            {
                                if (c.TypeDefinition.ReferenceId == itemGuid)
                                {
                                    capability = c;
                                    break;
                                }
                            }
                        }

                        if (capability != null)
                        {
                            settingname = capability.TypeDefinition.DisplayNameResolved;
                        }

                        // The raw stored value is the fallback, so unknown capabilities still show
                        // the stored value.
                        string defaultValue = settings.Get(sectionKey, itemKey);
                        settingvalue = defaultValue;
                        if (capability != null)
                        {
                            TypeContent typeContent = capability.TypeDefinition.GetActiveTypeContent();

                            if (typeContent != null)
                            {
                                switch (typeContent.ParentTypeDefinition.typename)
                                {
                                    case VideoOS.Common.Integration.Definition.Schema.typename.enumeration:
                                        if (typeContent.IsEnumeration)
                                        {
                                            // Only enumerations are mapped from their stored value
                                            // to a display name. Data and other types show the raw
                                            // value.
                                            settingvalue = DefinitionUtility.ResolveDisplayNameEnum(typeContent.AsEnumeration.Base, defaultValue);
                                        }
                                        break;
                                    case VideoOS.Common.Integration.Definition.Schema.typename.data:
                                    default:
                                        settingvalue = defaultValue;
                                        break;
                                }
                            }
                        }


                        str += string.Format(CultureInfo.CurrentCulture, "{0}.{1}: {2}", sectionname, settingname, settingvalue);
                    }
                }
            }
            return str;
        }

        /// <summary>
        /// <see cref="IPicker.ValidateSelectionExists"/>
        /// </summary>
        public bool ValidateSelectionExists(string selection)
        {
            // This only checks that some settings text is present. It does not check the settings
            // against the devices.
            return !string.IsNullOrEmpty(selection);
        }

        /// <summary>
        /// Find the first actual Device from any array of devices and device group IDs.  Descends the device groups in order to find a representative device
        /// 
        /// </summary>
        /// <param name="deviceIds">Any array of device IDs (may contain device ids for camers, microphones, input, output, metadata devices or event)</param>
        /// <param name="deviceGroupIds">Any array of device group IDs (may contain device group ids for camers, microphones, input, output or metadata device groups)</param>
        /// <returns>The first found device, or null if no device could be identified</returns>
        private Device FindFirstDevice(Guid[] deviceIds, Guid[] deviceGroupIds)
        {
            if (deviceIds != null)
            {
                foreach (Guid deviceId in deviceIds)
                {
                    // The first id that resolves is returned. Ids that are not found in the
                    // configuration are skipped.
                    try
                    {
                        return configurationManager.FindDeviceByDeviceId(deviceId);
                    }
                    catch (ConfigurationItemNotFoundException)
                    {
                    }
                }
            }
            // Groups are only searched when no direct device id resolved.
            if (deviceGroupIds != null)
            {
                foreach (Guid deviceGroupId in deviceGroupIds)
                {
                    DeviceGroup deviceGroup;
                    try
                    {
                        deviceGroup = configurationManager.FindDeviceGroupByDeviceGroupId(deviceGroupId);
                    }
                    catch (ConfigurationItemNotFoundException)
                    {
                        continue;
                    }
                    Device device = RecursiveFindFirstDeviceInDeviceGroup(deviceGroup);
                    if (device != null)
                        return device;
                }
            }
            return null;
        }

        /// <summary>
        /// Find the first device within a device group hierarchy
        /// </summary>
        /// <param name="deviceGroup">Any device group</param>
        /// <returns>First device within device group hierarchy or null if no device is found (empty group/hierarchy).</returns>
        /// <exception cref="ArgumentNullException">deviceGroup was null, paramater exception.</exception>
        public Device RecursiveFindFirstDeviceInDeviceGroup(DeviceGroup deviceGroup)
        {
            if (deviceGroup == null)
                throw new ArgumentNullException("deviceGroup");

            // Direct member devices take priority over devices in subgroups. The loop returns the
            // first device it meets.
            foreach (Device sourceDevice in deviceGroup.Devices)
            {
                return sourceDevice;
            }
            foreach (DeviceGroup subDeviceGroup in deviceGroup.DeviceGroups)
            {
                Device device = RecursiveFindFirstDeviceInDeviceGroup(subDeviceGroup);
                if (device != null)
                    return device;
            }

            return null;
        }

        /// <summary> 
        /// Recursively find all devices and add devices to a dictionary
        /// </summary>
        /// <param name="deviceGroup">DeviceGroup where to look for devices (directly in device groups or in sub device groups)</param>
        /// <param name="devices">A device dictionary. Will be populated with found devices</param>
        private void RecursiveGetDeviceGroupDevices(DeviceGroup deviceGroup, Dictionary<Guid, Device> devices)
        {
            // Devices are keyed by ID, so a device reached through several groups, or also listed
            // directly, appears only once in the result.
            foreach (DeviceGroup subDeviceGroup in deviceGroup.DeviceGroups)
            {
                RecursiveGetDeviceGroupDevices(subDeviceGroup, devices);
            }
            foreach (Device device in deviceGroup.Devices)
            {
                devices[device.ID] = device;
            }
        }

        /// <summary>
        /// Creates a unique device array 
        /// </summary>
        /// <param name="deviceIds">Devices to add by id, may be null</param>
        /// <param name="deviceGroupIds">Device groups to add by id, all devices in device group structure are expanded, may be null</param>
        /// <returns>Expanded unique devices in an array</returns>
        private Device[] GetExpandedDeviceArray(Guid[] deviceIds, Guid[] deviceGroupIds)
        {
            Dictionary<Guid, Device> devices = new Dictionary<Guid, Device>();
            if (deviceGroupIds != null)
            {
                foreach (Guid deviceGroupId in deviceGroupIds)
                {
                    DeviceGroup deviceGroup;
                    try
                    {
                        deviceGroup = configurationManager.FindDeviceGroupByDeviceGroupId(deviceGroupId);
                    }
                    catch (ConfigurationItemNotFoundException)
                    {
                        continue;
                    }
                    RecursiveGetDeviceGroupDevices(deviceGroup, devices);
                }
            }
            // Direct ids are added after groups. Because both write to the same key, duplicates
            // collapse into one entry.
            if (deviceIds != null)
            {
                foreach (Guid deviceId in deviceIds)
                {
                    // Ignore device if not existing in configuration
                    try
                    {
                        Device device = configurationManager.FindDeviceByDeviceId(deviceId);
                        devices[device.ID] = device;
                    }
                    catch (ConfigurationItemNotFoundException)
                    {
                    }
                }
            }
            Device[] res = new Device[devices.Count];
            devices.Values.CopyTo(res, 0);
            return res;
        }
    }
}
