using VideoOS.Common.Integration.Definition;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Settings keyed by reference ids: sections are the reference ids of a device's collections
    /// (the empty id is the device itself, others its streams) and settings the reference ids of
    /// types, so that one set of settings applies to devices of different drivers (a rule's change
    /// of device settings). <see cref="ConvertToDriverSettings"/> turns them into a device's own
    /// settings.
    /// </summary>
    public class MultiDriverSettings : SectionSettings
    {
        public MultiDriverSettings()
        {
            SectionAttributeText = "referenceid";
        }

        public MultiDriverSettings(string xml)
            : this()
        {
            LoadXml(xml, SettingsLoadMethod.Reload);
        }

        public new void Set(string collectionReferenceId, string typeReferenceId, string value)
        {
            base.Set(collectionReferenceId, typeReferenceId, value);
        }

        public new string Get(string collectionReferenceId, string typeReferenceId)
        {
            return base.Get(collectionReferenceId, typeReferenceId);
        }

        public new string[] GetSectionNames()
        {
            return base.GetSectionNames();
        }

        public new string[] GetSectionSettingNames(string collectionReferenceId)
        {
            return base.GetSectionSettingNames(collectionReferenceId);
        }

        /// <summary>
        /// The device's driver settings: each section's hwid and each setting's capability name of
        /// the first of its types that the device or stream has; unknown streams and types are
        /// left out.
        /// </summary>
        public DriverSettings ConvertToDriverSettings(DeviceDefinition definition)
        {
            Definition.Schema.definition def = definition.MainDefinition.Base;
            Definition.Schema.deviceType device = definition.Base;
            var result = new DriverSettings();
            foreach (string collectionReferenceId in GetSectionNames())
            {
                Definition.Schema.capabilitiesType capabilityList;
                if (collectionReferenceId.Length == 0)
                {
                    capabilityList = device.capabilities;
                }
                else
                {
                    Definition.Schema.streamType stream = device.FindStreamByReferenceId(collectionReferenceId);
                    if (stream == null)
                        continue;
                    capabilityList = stream.capabilities;
                }

                foreach (string typeReferenceId in GetSectionSettingNames(collectionReferenceId))
                {
                    string[] typeNames = def.FindTypeNamesByReferenceId(typeReferenceId);
                    Definition.Schema.capabilityType capability = capabilityList.FindCapabilityByTypeNames(typeNames);
                    if (capability != null)
                        result.Set(capabilityList.hwid, capability.name, Get(collectionReferenceId, typeReferenceId));
                }
            }
            return result;
        }
    }
}
