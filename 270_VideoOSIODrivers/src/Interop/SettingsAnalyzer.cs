using System;
using System.Collections.Generic;
using System.Globalization;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Definition;

namespace VideoOS.IO.Drivers
{
    /// <summary>
    /// Finds, among the settings that are about to be set on a device, those whose capabilities the
    /// definition marks for the initialization (initset): the driver must be initialized with them
    /// (InitXmlParams) before the settings are set.
    /// </summary>
    internal class SettingsAnalyzer
    {
        private readonly HashSet<string> initializeSettings = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Collects the capabilities of the hardware and its devices that are included in the
        /// initialization, by hwid and name.
        /// </summary>
        public void Initialize(MainDefinition definition)
        {
            initializeSettings.Clear();
            AddCapabilities(definition.HardwareDefinition.Capabilities);
            foreach (DeviceDefinition device in definition.HardwareDefinition.DeviceDefinitions)
            {
                AddCapabilities(device.Capabilities);
            }
        }

        private void AddCapabilities(CapabilitiesCollection capabilities)
        {
            if (capabilities == null)
            {
                return;
            }
            foreach (CapabilityDefinition capability in capabilities)
            {
                if (capability.IncludeInInitialize)
                {
                    initializeSettings.Add(capability.FullName);
                }
            }
        }

        /// <summary>
        /// The settings XML of those of the given settings that are included in the initialization,
        /// or null when there are none.
        /// </summary>
        public string CheckForInitXmlParamsSettings(string settingsXml)
        {
            if (initializeSettings.Count == 0 || string.IsNullOrEmpty(settingsXml))
            {
                return null;
            }
            var settings = new DriverSettings(settingsXml);
            var initSettings = new DriverSettings();
            bool found = false;
            foreach (string section in settings.GetSectionNames())
            {
                foreach (string name in settings.GetSectionSettingNames(section))
                {
                    if (initializeSettings.Contains(string.Format(CultureInfo.InvariantCulture, @"{0}\{1}", section, name)))
                    {
                        initSettings.CreateOrUpdate(section, name, settings.Get(section, name), settings.GetTypeId(section, name));
                        found = true;
                    }
                }
            }
            return found ? initSettings.SaveAsXml() : null;
        }
    }
}
