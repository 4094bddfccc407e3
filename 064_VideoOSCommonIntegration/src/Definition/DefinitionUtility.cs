using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Xml;

namespace VideoOS.Common.Integration.Definition
{
    /// <summary>
    /// Helpers over the driver definition schema: typed values, static settings, display names,
    /// the type ids of settings and the key under which a hardware definition is stored.
    /// </summary>
    public static class DefinitionUtility
    {
        /// <summary>
        /// Decodes a value into the type of <paramref name="type"/> with <paramref name="provider"/>;
        /// null stays null.
        /// </summary>
        public static object DecodeTypedValue(Schema.datatype type, object value, IFormatProvider provider)
        {
            if (value == null)
                return null;
            switch (type)
            {
                case Schema.datatype.@bool:
                    return Convert.ToBoolean(value, provider);
                case Schema.datatype.@int:
                    return Convert.ToInt32(value, provider);
                case Schema.datatype.@double:
                    return Convert.ToDouble(value, provider);
                case Schema.datatype.@string:
                    return Convert.ToString(value, provider);
                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// The value as the settings store it: converted to the type, written in the invariant culture.
        /// </summary>
        public static string EncodeTypedValue(Schema.datatype type, object value)
        {
            return Convert.ToString(DecodeTypedValue(type, value, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The text of the display name <paramref name="referenceId"/> in <paramref name="culture"/>
        /// where the lookup has one, else null.
        /// </summary>
        public static string ResolveDisplayName(string referenceId, CultureInfo culture)
        {
            return DriverResourcesLookup != null && !string.IsNullOrEmpty(referenceId)
                ? DriverResourcesLookup.GetDisplayNameByGuid(referenceId, culture)
                : null;
        }

        /// <summary>
        /// Decodes a value written in the invariant culture, as the settings store data values.
        /// </summary>
        public static object DecodeTypedValue(Schema.datatype type, object value)
        {
            return DecodeTypedValue(type, value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The display name of the enumeration's value named <paramref name="name"/>; a name that the
        /// enumeration does not hold throws ArgumentException.
        /// </summary>
        public static string ResolveDisplayNameEnum(Schema.enumerationType enumeration, string name)
        {
            return EnumValueDisplayName(FindEnumValue(enumeration, value => value.name == name, name));
        }

        /// <summary>
        /// The name of the enumeration's value shown as <paramref name="displayName"/>; a display name
        /// that no value has throws ArgumentException.
        /// </summary>
        public static string ResolveNameFromDisplayNameEnum(Schema.enumerationType enumeration, string displayName)
        {
            return FindEnumValue(enumeration, value => EnumValueDisplayName(value) == displayName, displayName).name;
        }

        /// <summary>
        /// Whether an audio codec value is AAC, which its name tells.
        /// </summary>
        public static bool IsValueTypeAac(Schema.enumValueType value)
        {
            return value.name != null && value.name.IndexOf("AAC", StringComparison.OrdinalIgnoreCase) >= 0;
        }

        /// <summary>
        /// Whether an audio codec setting's value is AAC (its value names AAC, as the management
        /// server's own AAC queries test it).
        /// </summary>
        public static bool IsSettingAac(SettingEntry setting)
        {
            return setting?.Value != null && setting.Value.IndexOf("AAC", StringComparison.OrdinalIgnoreCase) >= 0;
        }

        private static string EnumValueDisplayName(Schema.enumValueType value)
        {
            return value.displayname == null ? value.name : ResolveDisplayName(value.displayname);
        }

        private static Schema.enumValueType FindEnumValue(Schema.enumerationType enumeration, Func<Schema.enumValueType, bool> match, string text)
        {
            Schema.enumValueType found = enumeration.value?.FirstOrDefault(match);
            if (found == null)
                throw new ArgumentException("The enumeration has no value " + text, nameof(text));
            return found;
        }

        /// <summary>
        /// The value of the static setting <paramref name="name"/> of the hardware element
        /// <paramref name="hwid"/> in the definition's properties, or null.
        /// </summary>
        public static string GetStaticSettingValue(Schema.definition def, string hwid, string name)
        {
            if (def.properties == null)
                return null;
            foreach (Schema.settingsType settings in def.properties)
            {
                if (settings.hwid != hwid)
                    continue;
                if (settings.setting != null)
                {
                    foreach (Schema.settingType setting in settings.setting)
                    {
                        if (setting.name == name)
                            return setting.value;
                    }
                }
                return null;
            }
            return null;
        }

        /// <summary>
        /// The localized texts of display names, where the program has them; null: none.
        /// </summary>
        public static IDriverResourcesLookup DriverResourcesLookup { get; set; }

        /// <summary>
        /// The text of a display name: its localized text in the UI culture where the lookup has one,
        /// else its own value.
        /// </summary>
        public static string ResolveDisplayName(Schema.displaynameType displayName)
        {
            string localized = DriverResourcesLookup != null && !string.IsNullOrEmpty(displayName.referenceid)
                ? DriverResourcesLookup.GetDisplayNameByGuid(displayName.referenceid, CultureInfo.CurrentUICulture)
                : null;
            return string.IsNullOrEmpty(localized) ? displayName.Value : localized;
        }

        /// <summary>
        /// The key under which a hardware definition is stored: the Base64 SHA-256 digest of its XML,
        /// so that equal definitions share one key.
        /// </summary>
        public static string CreateUniqueHardwareDefinitionKey(string definitionXml)
        {
            if (definitionXml == null)
                throw new ArgumentNullException(nameof(definitionXml));
            using (SHA256 sha = SHA256.Create())
            {
                return Convert.ToBase64String(sha.ComputeHash(Encoding.UTF8.GetBytes(definitionXml)));
            }
        }

        /// <summary>
        /// Removes the settings of the one unit (the definition's top-level properties) from a hardware
        /// definition, leaving what all units of the driver share.
        /// </summary>
        public static string RemoveHardwareSpecificInfoFromHardwareDefinitionXml(string definitionXml)
        {
            if (string.IsNullOrEmpty(definitionXml))
                return definitionXml;
            var doc = new XmlDocument { XmlResolver = null, PreserveWhitespace = true };
            doc.LoadXml(definitionXml);
            var remove = new List<XmlNode>();
            foreach (XmlNode node in doc.DocumentElement.ChildNodes)
            {
                if (string.Equals(node.Name, SectionSettings.XmlRootName, StringComparison.OrdinalIgnoreCase))
                    remove.Add(node);
            }
            if (remove.Count == 0)
                return definitionXml;
            foreach (XmlNode node in remove)
                doc.DocumentElement.RemoveChild(node);
            return doc.OuterXml;
        }

        /// <summary>
        /// Gives each setting of the settings XML the reference id of the type of its capability in the
        /// definition; settings that already have one keep it unless <paramref name="replaceExisting"/>.
        /// </summary>
        public static string InsertTypeAttributeInHardwareSettingXml(string settingsXml, string definitionXml, bool replaceExisting)
        {
            return InsertTypeAttributeInHardwareSettingXml(settingsXml, MainDefinition.LoadXml(definitionXml), replaceExisting);
        }

        /// <summary>
        /// Gives each setting of the settings XML the reference id of the type of its capability in the
        /// definition; settings that already have one keep it unless <paramref name="replaceExisting"/>.
        /// </summary>
        public static string InsertTypeAttributeInHardwareSettingXml(string settingsXml, MainDefinition definition, bool replaceExisting)
        {
            if (string.IsNullOrEmpty(settingsXml) || definition == null)
                return settingsXml;
            Schema.definition def = definition.Base;
            var settings = new DriverSettings(settingsXml);
            var capabilities = new Dictionary<string, Schema.capabilitiesType>(StringComparer.Ordinal);
            foreach (Schema.capabilitiesType caps in AllCapabilities(def))
            {
                if (caps != null && caps.hwid != null && !capabilities.ContainsKey(caps.hwid))
                    capabilities.Add(caps.hwid, caps);
            }
            foreach (string section in settings.GetSectionNames())
            {
                Schema.capabilitiesType caps;
                if (!capabilities.TryGetValue(section, out caps) || caps.capability == null)
                    continue;
                foreach (string name in settings.GetSectionSettingNames(section))
                {
                    Schema.capabilityType capability = caps.FindCapabilityByName(name);
                    Schema.typeType type = capability == null ? null : def.FindTypeByName(capability.type);
                    if (type == null || string.IsNullOrEmpty(type.referenceid))
                        continue;
                    if (!replaceExisting && settings.GetTypeId(section, name) != null)
                        continue;
                    settings.CreateOrUpdate(section, name, settings.Get(section, name), type.referenceid);
                }
            }
            return settings.SaveAsXml();
        }

        /// <summary>
        /// The display text of the current value of the hardware capability whose type has the reference id
        /// <paramref name="typeReferenceId"/>: the display name of an enumeration value, else the value
        /// itself; null when the hardware has no such capability.
        /// </summary>
        public static string GetCapabilityDisplayValue(HardwareDefinition hardwareDefinition, DriverSettings settings, Guid typeReferenceId)
        {
            if (hardwareDefinition == null)
                throw new ArgumentNullException(nameof(hardwareDefinition));
            CapabilityDefinition capability = hardwareDefinition.Capabilities.FindByTypeReferenceId(typeReferenceId);
            if (capability == null)
                return null;
            string value = settings?.Get(hardwareDefinition.Hwid.Text, capability.Name);
            if (value == null)
            {
                TypeContent content = capability.TypeDefinition.GetActiveTypeContent();
                value = content?.DefaultValue;
            }
            TypeContent typeContent = capability.TypeDefinition.GetActiveTypeContent();
            if (value != null && typeContent != null && typeContent.IsEnumeration)
            {
                foreach (EnumerationValue enumValue in typeContent.AsEnumeration.Values)
                {
                    if (string.Equals(enumValue.Name, value, StringComparison.Ordinal))
                        return enumValue.DisplayNameResolved;
                }
            }
            return value;
        }

        /// <summary>
        /// The current value of the hardware capability whose type has the reference id, else its
        /// type's default; null when the hardware has no such capability.
        /// </summary>
        public static string GetCapabilityValue(HardwareDefinition hardwareDefinition, DriverSettings settings, Guid typeReferenceId)
        {
            CapabilityDefinition capability = hardwareDefinition.Capabilities.FindByTypeReferenceId(typeReferenceId);
            if (capability == null)
                return null;
            return settings?.Get(hardwareDefinition.Hwid.Text, capability.Name) ?? capability.TypeDefinition.GetActiveTypeContent()?.DefaultValue;
        }

        internal static IEnumerable<Schema.capabilitiesType> AllCapabilities(Schema.definition def)
        {
            if (def.hardware == null)
                yield break;
            yield return def.hardware.capabilities;
            if (def.hardware.devices == null)
                yield break;
            foreach (Schema.deviceType device in def.hardware.devices)
            {
                yield return device.capabilities;
                if (device.streams != null)
                {
                    foreach (Schema.streamType stream in device.streams)
                        yield return stream.capabilities;
                }
                if (device.metadataitems != null)
                {
                    foreach (Schema.metadataitemType item in device.metadataitems)
                        yield return item.capabilities;
                }
            }
        }

        /// <summary>
        /// Sets the initial value of each capability in <paramref name="settings"/>, under the
        /// capabilities' hwid: the static setting of the definition's properties where there is one,
        /// else the default of the capability's type. Capabilities of unknown types get none; the
        /// settings already held are not cleared.
        /// </summary>
        public static void InitializeSettings(MainDefinition definition, CapabilitiesCollection capabilities, DriverSettings settings)
        {
            if (capabilities == null)
                return;
            foreach (CapabilityDefinition capability in capabilities)
            {
                string hwid = capability.Hwid.ToString();
                string value = GetStaticSettingValue(definition.Base, hwid, capability.Name);
                if (value == null)
                {
                    if (definition.Base.FindTypeByName(capability.Base.type) == null)
                        continue;
                    TypeContent content = capability.TypeDefinition.GetActiveTypeContent();
                    if (content == null)
                        continue;
                    value = content.DefaultValue;
                }
                settings.Set(hwid, capability.Name, value);
            }
        }

        /// <summary>
        /// Repeats each device element of the hardware by its repeatcount attribute (the count then
        /// reads 1 on every copy); a definition with nothing to repeat comes back unchanged.
        /// </summary>
        public static string ExpandRepeatCount(string definitionXml)
        {
            var doc = new XmlDocument { XmlResolver = null };
            doc.LoadXml(definitionXml);
            XmlNode devices = doc.DocumentElement["hardware"]?["devices"];
            if (devices == null)
                return definitionXml;
            bool multiplied = false;
            foreach (XmlNode device in new List<XmlNode>(devices.ChildNodes.Cast<XmlNode>()))
            {
                XmlAttribute repeatCount = device.Attributes?["repeatcount"];
                if (repeatCount == null)
                    continue;
                int repeat = Convert.ToInt32(repeatCount.Value, CultureInfo.InvariantCulture);
                repeatCount.Value = "1";
                for (int n = 0; n < repeat - 1; n++)
                {
                    devices.AppendChild(device.CloneNode(true));
                    multiplied = true;
                }
            }
            return multiplied ? doc.OuterXml : definitionXml;
        }

        /// <summary>
        /// Marks every capability whose initset is not given as one to initialize.
        /// </summary>
        public static string EnsureAllSettingsInitialized(string definitionXml)
        {
            var doc = new XmlDocument { XmlResolver = null };
            doc.LoadXml(definitionXml);
            foreach (XmlElement capability in doc.GetElementsByTagName("capability"))
            {
                if (!capability.HasAttribute("initset"))
                    capability.SetAttribute("initset", "true");
            }
            return doc.OuterXml;
        }

        /// <summary>
        /// Removes the device and stream ids (ID attributes), so that each unit set up from the
        /// definition gets its own.
        /// </summary>
        public static string RemoveIdsFromHardwareDefinitionXml(string definitionXml)
        {
            var doc = new XmlDocument { XmlResolver = null };
            doc.LoadXml(definitionXml);
            foreach (XmlElement element in doc.GetElementsByTagName("*"))
                element.RemoveAttribute("ID");
            return doc.OuterXml;
        }

        /// <summary>
        /// Removes what a driver reference does not keep of a driver's definition: its comments.
        /// </summary>
        public static string RemoveContentForDriverReference(string definitionXml)
        {
            var doc = new XmlDocument { XmlResolver = null };
            doc.LoadXml(definitionXml);
            foreach (XmlNode comment in doc.SelectNodes("//comment()").Cast<XmlNode>().ToList())
                comment.ParentNode.RemoveChild(comment);
            return doc.OuterXml;
        }

        /// <summary>
        /// Writes the driver number into the definition's driver element.
        /// </summary>
        public static string InsertDriverNumberInHardwareDefinitionXml(string definitionXml, int driverNumber)
        {
            return SetDriverAttribute(definitionXml, "number", driverNumber.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Writes the installed device pack's version into the definition's driver element.
        /// </summary>
        public static string InsertDevicePackVersion(string definitionXml, string devicePackVersion)
        {
            return SetDriverAttribute(definitionXml, "devicepackversion", devicePackVersion ?? string.Empty);
        }

        /// <summary>
        /// The preset configuration of a PTZ device, from the setting of its preset configuration
        /// capability.
        /// </summary>
        public static DevicePresetConfiguration GetDevicePresetConfiguration(DeviceDefinition def, DriverSettings deviceSettings)
        {
            if (def.PtzSettings == null)
                throw new InvalidDefinitionException("Definition does not contain a PTZ settings section.");
            CapabilityDefinition capability = def.PtzSettings.Capabilities.FindByTypeReferenceId(TypeReferenceIds.PtzPresetConfiguration);
            if (capability == null)
                throw new InvalidDefinitionException("Definition does not contain a preset configuration capability.");
            string xml = deviceSettings.Get(capability.Hwid.Text, capability.Name);
            if (xml == null)
                throw new InvalidDefinitionException("No preset configuration setting was found for the device.");
            return DevicePresetConfiguration.LoadXml(xml);
        }

        /// <summary>
        /// The definition XML with the hardware's MAC address property (the setting of its
        /// capability of the MAC address type) in upper case.
        /// </summary>
        public static string CheckMacAddressAndEnsureUppercase(string definitionXml)
        {
            HardwareDefinition hardware = MainDefinition.LoadXml(definitionXml).HardwareDefinition;
            var doc = new XmlDocument { XmlResolver = null };
            doc.LoadXml(definitionXml);
            bool changed = false;
            foreach (CapabilityDefinition capability in hardware.Capabilities)
            {
                if (capability.TypeDefinition == null || capability.TypeDefinition.ReferenceId != TypeReferenceIds.MacAddress)
                    continue;
                string path = string.Format(CultureInfo.InvariantCulture, "/definition/properties/settings[@hwid='{0}']/setting[name='{1}']/value",
                    hardware.Base.capabilities.hwid, capability.Name);
                foreach (XmlNode value in doc.SelectNodes(path))
                {
                    value.InnerText = value.InnerText.ToUpperInvariant();
                    changed = true;
                }
            }
            return changed ? doc.OuterXml : definitionXml;
        }

        /// <summary>
        /// Whether PTZ is enabled in a device's settings.
        /// </summary>
        public static bool IsPtzEnabled(DeviceDefinition definition, DriverSettings settings)
        {
            return new DeviceSettingUtilities(settings, definition.Hwid.Type, definition.Hwid.Index).IsPtzEnabled;
        }

        /// <summary>
        /// How <see cref="RoundCapabilityValue"/> picks a value that a capability allows.
        /// </summary>
        public enum RoundingMethod
        {
            /// <summary>
            /// The nearest allowed value.
            /// </summary>
            Nearest,

            /// <summary>
            /// The nearest allowed value at or below the desired one, else the lowest.
            /// </summary>
            LowerOrEqual,

            /// <summary>
            /// The nearest allowed value at or above the desired one, else the highest.
            /// </summary>
            HigherOrEqual
        }

        /// <summary>
        /// The setting value of the capability that <paramref name="method"/> picks for
        /// <paramref name="desiredValue"/>: of an enumeration, the value whose number fits (its default
        /// where no value is a number); of an int or double range, a step of its resolution (1 for an
        /// int without one) from its minimum, within its limits.
        /// </summary>
        public static string RoundCapabilityValue(RoundingMethod method, CapabilityDefinition capability, double desiredValue)
        {
            TypeContent content = capability.TypeDefinition.GetActiveTypeContent();
            if (content == null)
                throw new InvalidDefinitionException("The capability has no active type: " + capability.FullName);
            if (content.IsEnumeration)
            {
                string match = null, lowest = null, highest = null;
                double matchDifference = double.MaxValue, lowestNumber = double.MaxValue, highestNumber = double.MinValue;
                foreach (Schema.enumValueType value in content.AsEnumeration.GetActiveEnumerationValues())
                {
                    double number;
                    if (!double.TryParse(value.name, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                        continue;
                    if (number < lowestNumber)
                    {
                        lowestNumber = number;
                        lowest = value.name;
                    }
                    if (number > highestNumber)
                    {
                        highestNumber = number;
                        highest = value.name;
                    }
                    bool fits = method == RoundingMethod.Nearest || (method == RoundingMethod.LowerOrEqual ? number <= desiredValue : number >= desiredValue);
                    if (fits && Math.Abs(desiredValue - number) < matchDifference)
                    {
                        match = value.name;
                        matchDifference = Math.Abs(desiredValue - number);
                    }
                }
                return match ?? (method == RoundingMethod.LowerOrEqual ? lowest : highest) ?? content.DefaultValue;
            }
            DataContentDefinition data = content.AsData;
            if (data.DataType != Schema.datatype.@int && data.DataType != Schema.datatype.@double)
                throw new ArgumentException("Only int and double values can be rounded: " + capability.FullName, nameof(capability));
            double resolution = data.Base.resolution != null ? double.Parse(data.Base.resolution, CultureInfo.InvariantCulture) : data.DataType == Schema.datatype.@int ? 1 : 0;
            double result = desiredValue;
            if (resolution != 0)
            {
                string start = data.Base.minvalue ?? data.Base.maxvalue;
                double origin = start != null ? double.Parse(start, CultureInfo.InvariantCulture) : 0;
                double steps = (desiredValue - origin) / resolution;
                steps = method == RoundingMethod.Nearest ? Math.Round(steps) : method == RoundingMethod.LowerOrEqual ? Math.Floor(steps) : Math.Ceiling(steps);
                result = origin + resolution * steps;
            }
            if (data.Base.minvalue != null)
                result = Math.Max(result, double.Parse(data.Base.minvalue, CultureInfo.InvariantCulture));
            if (data.Base.maxvalue != null)
                result = Math.Min(result, double.Parse(data.Base.maxvalue, CultureInfo.InvariantCulture));
            return data.DataType == Schema.datatype.@int
                ? Convert.ToInt32(result).ToString(CultureInfo.InvariantCulture)
                : result.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The types of the hardware's settings that tell a device where to send its events: the
        /// recording server's event listener and its driver services' alert port.
        /// </summary>
        private static readonly Guid[] EventServerTypeIds =
        {
            TypeReferenceIds.InternalEventServerIP,
            TypeReferenceIds.InternalEventServerPort,
            TypeReferenceIds.AlertEventServerIP,
            TypeReferenceIds.AlertEventServerPort
        };

        /// <summary>
        /// Removes from the settings the hardware's event server settings (those that
        /// <see cref="PrepareEventSettings"/> sets), so that stored addresses are not sent on.
        /// </summary>
        public static void RemoveCapabilities(DriverSettings settings, MainDefinition definition)
        {
            foreach (Guid typeId in EventServerTypeIds)
            {
                CapabilityDefinition capability = definition.HardwareDefinition.Capabilities.FindByTypeReferenceId(typeId);
                if (capability != null)
                    settings.Remove(capability.Hwid.Text, capability.Name);
            }
        }

        /// <summary>
        /// The hardware's event server settings that its definition has: the host and port of the
        /// event listener and the host and alert port of the driver services.
        /// </summary>
        public static DriverSettings PrepareEventSettings(MainDefinition definition, int eventServerPort, string hostName, int alertPort)
        {
            string[] values = { hostName, eventServerPort.ToString(CultureInfo.InvariantCulture), hostName, alertPort.ToString(CultureInfo.InvariantCulture) };
            var settings = new DriverSettings();
            for (int i = 0; i < EventServerTypeIds.Length; i++)
            {
                CapabilityDefinition capability = definition.HardwareDefinition.Capabilities.FindByTypeReferenceId(EventServerTypeIds[i]);
                if (capability != null)
                    settings.CreateOrUpdate(capability.Hwid.Text, capability.Name, values[i], EventServerTypeIds[i].ToString());
            }
            return settings;
        }

        /// <summary>
        /// An audio encoding other than AAC that the capabilities' audio codec allows: its default
        /// where that is not AAC, else its first such value; null when there is none.
        /// </summary>
        public static string GetDefaultOrFirstAudioEncodingFromDefinition(CapabilitiesCollection capabilities)
        {
            TypeContent content = capabilities.FindByTypeReferenceId(TypeReferenceIds.AudioCodec)?.TypeDefinition.GetActiveTypeContent();
            if (content == null || !content.IsEnumeration)
                return null;
            Schema.enumValueType[] values = content.AsEnumeration.GetActiveEnumerationValues().Where(value => !IsValueTypeAac(value)).ToArray();
            return (values.FirstOrDefault(value => value.name == content.DefaultValue) ?? values.FirstOrDefault())?.name;
        }

        private static string SetDriverAttribute(string definitionXml, string name, string value)
        {
            var doc = new XmlDocument { XmlResolver = null };
            doc.LoadXml(definitionXml);
            XmlElement driver = doc.DocumentElement["driver"];
            if (driver == null)
                throw new InvalidDefinitionException("The definition has no driver element.");
            driver.SetAttribute(name, value);
            return doc.OuterXml;
        }
    }
}
