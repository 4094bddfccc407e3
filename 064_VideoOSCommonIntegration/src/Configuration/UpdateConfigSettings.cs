using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Integration.Definition;

namespace VideoOS.Common.Integration.Configuration
{
    /// <summary>
    /// Carries the settings of a hardware, its devices and its events across a change of driver or
    /// definition (driver update on the recorder, replace hardware on the management server): the
    /// new settings hold the new driver's values, and a value moves across from the old settings
    /// when the hwid (section) and the setting type match and the new capability accepts it; else
    /// the new driver's value stays. With another driver, settings fall back to the new driver's
    /// values, but for the PTZ connection (com port, PTZ device id, enabled, protocol) of a
    /// PTZ-enabled video server, which describes how the camera is wired to the server.
    /// </summary>
    public class UpdateConfigSettings
    {
        private static readonly Guid[] PtzConnectionTypeReferenceIds =
        {
            TypeReferenceIds.PtzComPort, TypeReferenceIds.PtzDeviceId, TypeReferenceIds.PtzEnabled, TypeReferenceIds.PtzProtocol
        };

        private readonly ILogger _logger;

        public UpdateConfigSettings(ILogger logger)
        {
            _logger = logger;
        }

        /// <summary>A setting of a capability, as it stands in the new settings after the update.</summary>
        public class ConfigSettingValue
        {
            public ConfigSettingValue(string sectionName, string settingName, string settingValue, Guid typeReferenceId, bool visible)
            {
                SectionName = sectionName;
                SettingName = settingName;
                SettingValue = settingValue;
                TypeReferenceId = typeReferenceId;
                Visible = visible;
            }

            public string SectionName { get; private set; }

            public string SettingName { get; private set; }

            public string SettingValue { get; private set; }

            public Guid TypeReferenceId { get; private set; }

            /// <summary>Whether the setting's type is shown to a user.</summary>
            public bool Visible { get; private set; }
        }

        public void UpdateSettings(DriverSettings oldSettings, DriverSettings newSettings, CapabilitiesCollection capabilities, bool isSameDriver)
        {
            UpdateSettings(oldSettings, newSettings, capabilities, isSameDriver, false, out _, out _);
        }

        public void UpdateSettings(DriverSettings oldSettings, DriverSettings newSettings, CapabilitiesCollection capabilities, bool isSameDriver, bool isPtzEnabledVideoServer)
        {
            UpdateSettings(oldSettings, newSettings, capabilities, isSameDriver, isPtzEnabledVideoServer, out _, out _);
        }

        public void UpdateSettings(DriverSettings oldSettings, DriverSettings newSettings, CapabilitiesCollection capabilities, bool isSameDriver,
            out List<ConfigSettingValue> inheritedSettings, out List<ConfigSettingValue> defaultSettings)
        {
            UpdateSettings(oldSettings, newSettings, capabilities, isSameDriver, false, out inheritedSettings, out defaultSettings);
        }

        /// <summary>
        /// Moves the old value of each capability into <paramref name="newSettings"/> where it may
        /// (see the class); <paramref name="inheritedSettings"/> lists the values moved across,
        /// <paramref name="defaultSettings"/> the new driver's values that stay.
        /// </summary>
        public void UpdateSettings(DriverSettings oldSettings, DriverSettings newSettings, CapabilitiesCollection capabilities, bool isSameDriver,
            bool isPtzEnabledVideoServer, out List<ConfigSettingValue> inheritedSettings, out List<ConfigSettingValue> defaultSettings)
        {
            if (oldSettings == null)
                throw new ArgumentNullException(nameof(oldSettings));
            if (newSettings == null)
                throw new ArgumentNullException(nameof(newSettings));
            inheritedSettings = new List<ConfigSettingValue>();
            defaultSettings = new List<ConfigSettingValue>();
            if (capabilities == null)
                return;

            foreach (CapabilityDefinition capability in capabilities)
            {
                string section = capability.Hwid.Text;
                TypeDefinition type;
                Guid typeReferenceId;
                try
                {
                    type = capability.TypeDefinition;
                    typeReferenceId = type.ReferenceId;
                }
                catch (Exception ex) when (ex is InvalidDefinitionException || ex is ArgumentNullException || ex is FormatException)
                {
                    _logger?.LogDebug("Setting {0} of {1} is left as the new driver has it: its type has no reference id in the definition ({2})", capability.Name, section, ex.Message);
                    continue;
                }

                string oldValue = null;
                if (!type.IsReadOnly)
                {
                    if (isSameDriver)
                    {
                        string oldTypeId = oldSettings.GetTypeId(section, capability.Name);
                        if (oldTypeId == null || IsType(oldTypeId, typeReferenceId))
                            oldValue = oldSettings.Get(section, capability.Name);
                    }
                    else if (isPtzEnabledVideoServer && PtzConnectionTypeReferenceIds.Contains(typeReferenceId))
                    {
                        oldValue = oldSettings.GetValueByTypeId(section, typeReferenceId.ToString());
                    }
                }

                if (oldValue != null && IsValidValue(capability, oldValue))
                {
                    newSettings.CreateOrUpdate(section, capability.Name, oldValue, typeReferenceId.ToString());
                    inheritedSettings.Add(new ConfigSettingValue(section, capability.Name, oldValue, typeReferenceId, type.Visible));
                }
                else
                {
                    string newValue = newSettings.Get(section, capability.Name);
                    if (newValue != null)
                        defaultSettings.Add(new ConfigSettingValue(section, capability.Name, newValue, typeReferenceId, type.Visible));
                }
            }
        }

        public void UpdateEventSettings(DriverSettings oldEventSettings, DriverSettings newEventSettings, EventDefinitionCollection events)
        {
            UpdateEventSettings(oldEventSettings, newEventSettings, events, out _, out _);
        }

        /// <summary>
        /// Keeps each configured event (a section "event:N|i" of the old event settings) whose event
        /// the new definition still has: its settings of the event's capabilities move into
        /// <paramref name="newEventSettings"/>, and the section is listed in
        /// <paramref name="inheritedEventSections"/>; the others are listed in
        /// <paramref name="removedEventSections"/> and left out.
        /// </summary>
        public void UpdateEventSettings(DriverSettings oldEventSettings, DriverSettings newEventSettings, EventDefinitionCollection events,
            out List<string> inheritedEventSections, out List<string> removedEventSections)
        {
            if (oldEventSettings == null)
                throw new ArgumentNullException(nameof(oldEventSettings));
            if (newEventSettings == null)
                throw new ArgumentNullException(nameof(newEventSettings));
            inheritedEventSections = new List<string>();
            removedEventSections = new List<string>();

            foreach (string section in oldEventSettings.GetSectionNames())
            {
                EventDefinition eventDefinition = null;
                if (events != null && section.StartsWith("event:", StringComparison.Ordinal))
                    eventDefinition = events.Find(new EventHwid(section));
                if (eventDefinition == null)
                {
                    _logger?.LogDebug("Event settings {0} are dropped: the new definition has no such event", section);
                    removedEventSections.Add(section);
                    continue;
                }

                foreach (string name in oldEventSettings.GetSectionSettingNames(section))
                {
                    if (!eventDefinition.Capabilities.TryGetValue(name, out CapabilityDefinition capability))
                        continue;
                    newEventSettings.CreateOrUpdate(section, name, oldEventSettings.Get(section, name), oldEventSettings.GetTypeId(section, name));
                }
                inheritedEventSections.Add(section);
            }
        }

        private static bool IsType(string typeId, Guid typeReferenceId)
        {
            return Guid.TryParse(typeId, out Guid id) && id == typeReferenceId;
        }

        private bool IsValidValue(CapabilityDefinition capability, string value)
        {
            try
            {
                return capability.ValidateValue(value, CultureInfo.InvariantCulture);
            }
            catch (Exception ex) when (ex is ArgumentException || ex is InvalidDefinitionException)
            {
                _logger?.LogDebug("Setting {0} of {1}: the old value does not fit the new definition ({2})", capability.Name, capability.Hwid.Text, ex.Message);
                return false;
            }
        }
    }
}
