using System;
using VideoOS.Common.Definition;

namespace VideoOS.Common
{
    /// <summary>
    /// A typesafe settings object working with reference IDs as collection ID and type names.
    /// </summary>
    public class MultiDriverSettings : SectionSettings
    {
        /// <summary>
        /// Class constructor.
        /// </summary>
        public MultiDriverSettings()
        {
            // Sections are keyed by collection reference ID, so saved XML uses the referenceid
            // attribute.
            SectionAttributeText = "referenceid";
        }

        /// <summary>
        /// Constructor with XML to load
        /// </summary>
        /// <param name="xml">XML formatted string buffer.</param>
        public MultiDriverSettings(string xml)
        {
            // As with DriverSettings, the attribute name comes from the loaded XML, not from this
            // constructor.
            LoadXml(xml, SettingsLoadMethod.Reload);
        }

        /// <summary>
        /// Set setting
        /// </summary>
        /// <param name="collectionReferenceId">Section name (referenceid for collection)</param>
        /// <param name="typeReferenceId">Settings name (referenceid for type)</param>
        /// <param name="value">Setting value</param>
        public new void Set(string collectionReferenceId, string typeReferenceId, string value)
        {
            base.Set(collectionReferenceId, typeReferenceId, value);
        }

        /// <summary>
        /// Get the value of a specific setting.
        /// </summary>
        /// <param name="collectionReferenceId">Section name (referenceid for collection)</param>
        /// <param name="typeReferenceId">Setting name (referenceid for type)</param>
        /// <returns>Value of the setting</returns>
        public new string Get(string collectionReferenceId, string typeReferenceId)
        {
            return base.Get(collectionReferenceId, typeReferenceId);
        }

        /// <summary>
        /// Get all section names used in this settings data.
        /// </summary>
        /// <returns>Array with all section names (referenceids)</returns>
        public new string[] GetSectionNames()
        {
            return base.GetSectionNames();
        }

        /// <summary>
        /// Get all settings names within a section.
        /// </summary>
        /// <param name="collectionReferenceId">Section name (referenceid for collection)</param>
        /// <returns>Array with all setting names in a section (referenceids)</returns>
        public new string[] GetSectionSettingNames(string collectionReferenceId)
        {
            return base.GetSectionSettingNames(collectionReferenceId);
        }


        /// <summary>
        /// Converts a MultiDriverSettings object using reference IDs for sections and settings
        /// into a DriverSettings object using hardware ID for sections and technology specific
        /// names for the settings.
        /// </summary>
        /// <param name="definition">Device definition used to convert the IDs into names.</param>
        /// <returns>A new DriverSettings object </returns>
        public DriverSettings ConvertToDriverSettings(DeviceDefinition definition)
        {
            VideoOS.Common.Definition.Schema.definition def = definition.MainDefinition.Base;
            VideoOS.Common.Definition.Schema.deviceType device = definition.Base;
            DriverSettings ret = new DriverSettings();
            foreach (string collectionReferenceId in GetSectionNames())
            {
                string hwId = string.Empty;
                VideoOS.Common.Definition.Schema.capabilitiesType capabilityList = null;
                // The empty collection reference ID stands for the device itself, mirroring
                // ConvertToMultiDriverSettings.
                if (collectionReferenceId.Length == 0)
                {
                    capabilityList = device.capabilities;
                    hwId = device.capabilities.hwid;
                }
                else
                {
                    VideoOS.Common.Definition.Schema.streamType stream = device.FindStreamByReferenceId(collectionReferenceId);
                    // Unknown stream reference IDs are skipped, so their settings are left out of
                    // the result.
                    if (stream == null)
                        continue;
                    capabilityList = stream.capabilities;
                    hwId = stream.capabilities.hwid;
                }

                foreach (string typeReferenceId in GetSectionSettingNames(collectionReferenceId))
                {
                    // One reference ID can map to several type names; the first name, in returned
                    // order, that has a capability wins.
                    string[] typeNames = def.FindTypeNamesByReferenceId(typeReferenceId);

                    VideoOS.Common.Definition.Schema.capabilityType capability = capabilityList.FindCapabilityByTypeNames(typeNames);
                    if (capability != null)
                    {
                        // Lookup value in source
                        string value = this.Get(collectionReferenceId, typeReferenceId);
                        ret.Set(hwId, capability.name, value);
                    }
                }
            }
            return ret;
        }
    }
}
