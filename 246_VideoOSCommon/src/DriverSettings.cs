using System;
using System.Collections.Generic;

namespace VideoOS.Common
{
    using VideoOS.Common.Definition;

    /// <summary>
    /// A type safe definition for settings having more than one section.
    /// </summary>
    public class DriverSettings : SectionSettings
    {
        /// <summary>
        /// Class constructor.
        /// </summary>
        public DriverSettings()
        {
            // Sections are keyed by hardware ID, so saved XML uses the hwid attribute.
            SectionAttributeText = "hwid";
        }

        /// <summary>
        /// Constructor with XML to load
        /// </summary>
        /// <param name="xml">XML formatted string buffer.</param>
        public DriverSettings(string xml)
        {
            // SectionAttributeText is not set to "hwid" here; LoadXml takes it from the first
            // settings element's attribute, and it stays "section" if none has one.
            LoadXml(xml, SettingsLoadMethod.Reload);
        }

        /// <summary>
        /// Set setting
        /// </summary>
        /// <param name="section">Section name</param>
        /// <param name="name">Settings name</param>
        /// <param name="value">Setting value</param>
        public new void Set(string section, string name, string value)
        {
            base.Set(section, name, value);
        }

        /// <summary>
        /// Get the value of a specific setting.
        /// </summary>
        /// <param name="section">Section name</param>
        /// <param name="name">Setting name</param>
        /// <returns>Value of the setting</returns>
        public new string Get(string section, string name)
        {
            return base.Get(section, name);
        }

        /// <summary>
        /// Remove a single setting from the data.
        /// </summary>
        /// <param name="section">Section name</param>
        /// <param name="name">Setting name</param>
        public new void Remove(string section, string name)
        {
            base.Remove(section, name);
        }

        /// <summary>
        /// Count the number of settings in all sections.
        /// </summary>
        public int Count
        {
            get
            {
                int count = 0;
                // Enumerates snapshots, so the count may be stale if another thread changes the
                // data meanwhile.
                foreach (string section in GetSectionNames())
                {
                    foreach (string setting in GetSectionSettingNames(section))
                    {
                        count++;
                    }
                }
                return count;
            }
        }
        /// <summary>
        /// Get all section names used in this settings data.
        /// </summary>
        /// <returns>Array with all section names (hwid)</returns>
        public new string[] GetSectionNames()
        {
            return base.GetSectionNames();
        }

        /// <summary>
        /// Get all settings names within a section.
        /// </summary>
        /// <param name="section">Section name (hwid)</param>
        /// <returns>Array with all setting names in a section.</returns>
        public new string[] GetSectionSettingNames(string section)
        {
            return base.GetSectionSettingNames(section);
        }

        /// <summary>
        /// Converts a DriverSettings object using reference IDs for sections and settings
        /// into a DriverSettings object using hardware ID for sections and technology specific
        /// names for the settings.
        /// </summary>
        /// <param name="definition">Device definition used to convert the IDs into names.</param>
        /// <returns>A new settings object using hardware IDs</returns>
        public MultiDriverSettings ConvertToMultiDriverSettings(DeviceDefinition definition)
        {
            VideoOS.Common.Definition.Schema.definition def = definition.MainDefinition.Base;
            VideoOS.Common.Definition.Schema.deviceType device = definition.Base;
            MultiDriverSettings ret = new MultiDriverSettings();
            foreach (string hwid in GetSectionNames())
            {
                string collectionReferenceId = string.Empty;
                VideoOS.Common.Definition.Schema.capabilitiesType capabilityList = null;
                // The device's own hardware ID maps to the empty collection reference ID; any
                // other hardware ID must match a stream's capabilities.
                if (device.capabilities.hwid == hwid)
                {
                    capabilityList = device.capabilities;
                    collectionReferenceId = string.Empty;
                }
                else
                {
                    // A hardware ID that does not belong to the device is skipped when there are
                    // no streams.
                    if (device.streams == null)
                        continue;
                    foreach (VideoOS.Common.Definition.Schema.streamType stream in device.streams)
                    {
                        if (stream.capabilities.hwid == hwid)
                        {
                            capabilityList = stream.capabilities;
                            collectionReferenceId = stream.referenceid;
                            break;
                        }
                    }
                }
                // Sections matching neither the device nor any stream are left out of the result.
                if (capabilityList == null)
                    continue;
                foreach (string capabilityName in GetSectionSettingNames(hwid))
                {
                    VideoOS.Common.Definition.Schema.capabilityType capability = capabilityList.FindCapabilityByName(capabilityName);
                    // Settings whose name has no capability or no type definition are left out
                    // silently.
                    if (capability != null)
                    {
                        VideoOS.Common.Definition.Schema.typeType type = def.FindTypeByName(capability.type);
                        if (type != null)
                        {
                            // Lookup value in source
                            string value = this.Get(hwid, capabilityName);
                            ret.Set(collectionReferenceId, type.referenceid, value);
                        }
                    }
                }
            }
            return ret;
        }
    }
}
