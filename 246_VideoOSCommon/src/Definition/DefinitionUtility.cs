using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using System.Xml.XPath;
using System.Text;

namespace VideoOS.Common.Definition
{
    /// <summary>
    /// Utility class for manipulating and using a definition.
    /// </summary>
    public static class DefinitionUtility
    {
        /// <summary>
        /// Retrieves the schema id from the definition.
        /// </summary>
        /// <exception cref="NotFoundException">If the schema id is absent in the definition.</exception>
        /// <returns>The schema id.</returns>
        public static string GetSchemaId(string definitionXml)
        {
            using (StringReader reader = new StringReader(definitionXml))
            {
                XmlTextReader xmlReader = new XmlTextReader(reader);
                // Disables external entity and DTD resolution so parsing the definition never
                // fetches outside resources.
                xmlReader.XmlResolver = null;
                XPathDocument doc = new XPathDocument(xmlReader);
                XPathNavigator nav = doc.CreateNavigator();
                // Only the root "definition" element is checked; a schemaid attribute elsewhere is
                // ignored.
                XPathNavigator res = nav.SelectSingleNode("/definition/@schemaid");
                if (res == null)
                {
                    throw new NotFoundException("No schema id found in the definition xml.");
                }
                return res.Value;
            }
        }

        /// <summary>
        /// Decodes a value into the type of a specific <see cref="datatype"/>, using the
        /// specified format provider.
        /// <para>
        /// Supported data types are <c>datatype.bool</c>, <c>datatype.int</c>,
        /// <c>datatype.double</c> and <c>datatype.string</c>.
        /// </para>
        /// </summary>
        /// <param name="type">Datatype to be decoded.</param>
        /// <param name="value">Value to be converted.</param>
        /// <param name="provider">Format provider to be used when converting.</param>
        /// <returns>The decoded value.</returns>
        /// <exception cref="InvalidCastException"><paramref name="value"/> does not
        /// support the conversion required.</exception>
        /// <exception cref="NotSupportedException">Unsupported type.</exception>
        public static object DecodeTypedValue(Schema.datatype type,
                                              object value,
                                              IFormatProvider provider)
        {
            // Null passes through for every type, including unsupported ones, so no
            // NotSupportedException is thrown for a null value.
            if (value == null)
            {
                return null;
            }
            switch (type)
            {
            case Schema.datatype.@bool:
                // The provider decides culture-specific parsing, so a string "1,5" decodes
                // differently under different cultures for double.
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
        /// Decodes a value into the type of a specific <see cref="datatype"/>. The conversion
        /// uses <see cref="CultureInfo.InvariantCulture"/> for numbers and booleans.
        /// <para>
        /// Supported data types are <c>datatype.bool</c>, <c>datatype.int</c>,
        /// <c>datatype.double</c> and <c>datatype.string</c>.
        /// </para>
        /// </summary>
        /// <param name="type">Datatype to be decoded.</param>
        /// <param name="value">Value to be converted.</param>
        /// <returns>The decoded value.</returns>
        /// <exception cref="InvalidCastException"><paramref name="value"/> does not
        /// support the conversion required.</exception>
        /// <exception cref="NotSupportedException">Unsupported type.</exception>
        public static object DecodeTypedValue(Schema.datatype type, string value)
        {
            // Null passes through unchanged for every type, so callers must expect a null result
            // and not only a boxed value.
            if (value == null)
            {
                return null;
            }
            switch (type)
            {
            case Schema.datatype.@bool:
                // Convert.ToBoolean on a string accepts only "true" or "false" in any case, with
                // surrounding whitespace allowed; "1" or "yes" throws FormatException.
                return Convert.ToBoolean(value, CultureInfo.InvariantCulture);
            case Schema.datatype.@string:
                return value;
            case Schema.datatype.@int:
                // Invariant culture means "1,000" fails and "1.5" throws for int, so definition
                // files must use plain invariant numerals.
                return Convert.ToInt32(value, CultureInfo.InvariantCulture);
            case Schema.datatype.@double:
                return Convert.ToDouble(value, CultureInfo.InvariantCulture);
            default:
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Encodes a value into a typed value.
        /// <para>
        /// Supported data types are <c>datatype.bool</c>, <c>datatype.int</c>,
        /// <c>datatype.double</c> and <c>datatype.string</c>.
        /// </para>
        /// </summary>
        /// <param name="type">Datatype to encode to.</param>
        /// <param name="value">Value to encode.</param>
        /// <returns>The encoded value.</returns>
        /// <exception cref="NotSupportedException">Unsupported type.</exception>
        public static string EncodeTypedValue(Schema.datatype type,
                                              object value)
        {
            switch (type)
            {
            case Schema.datatype.@bool:
                // Lower-cased so the stored text is "true" or "false" rather than "True" or
                // "False"; a null value gives an empty string here.
                return Convert.ToString(value, CultureInfo.InvariantCulture).ToLower();
            case Schema.datatype.@string:
            case Schema.datatype.@int:
            case Schema.datatype.@double:
                // A double keeps the invariant decimal point, for example 2.5 encodes as "2.5"
                // whatever the thread culture is.
                return Convert.ToString(value, CultureInfo.InvariantCulture);
            default:
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Finds the current value for a specific hardware-element's setting.
        /// </summary>
        /// <param name="def">Definition to look in.</param>
        /// <param name="hwid">Hardware-element hardware id.</param>
        /// <param name="name">Setting name.</param>
        /// <returns>The current value of the setting.</returns>
        public static string GetStaticSettingValue(Schema.definition def,
                                                   string hwid,
                                                   string name)
        {
            // A definition without a properties section never has static settings, so every lookup
            // returns null.
            if (def.properties == null)
            {
                return null;
            }
            foreach (Schema.settingsType settings in def.properties)
            {
                // Only the first settings block with a matching hwid is searched; a later block
                // with the same hwid is never reached.
                if (settings.hwid == hwid)
                {
                    foreach (Schema.settingType setting in settings.setting)
                    {
                        if (setting.name == name)
                        {
                            return setting.value;
                        }
                    }
                    // setting name not found, no point in looking any further.
                    return null;
                }
            }
            // hwid not found
            return null;
        }

        /// <summary>
        /// Resolve the display name from an actual name.
        /// </summary>
        /// <param name="displayName">The display name to decode.</param>
        /// <returns>The display name.</returns>
        public static string ResolveDisplayName(Schema.displaynameType displayName)
        {
            return displayName.Value;
        }

        /// <summary>
        /// Resolve the actual name from an enumeration type and a display name.
        /// </summary>
        /// <param name="enumtype">A definition enumeration type.</param>
        /// <param name="displayname">A display name from the enumeration type.</param>
        /// <returns>The related name. If the display name is not found, the supplied
        /// display name is returned.</returns>
        public static string ResolveNameFromDisplayNameEnum(Schema.enumerationType enumtype,
                                                            string displayname)
        {
            // The first entry whose display name matches wins when display names repeat.
            foreach (Schema.enumValueType enumValue in enumtype.value)
            {
                if (ResolveDisplayName(enumValue.displayname) == displayname)
                {
                    return enumValue.name;
                }
            }
            // Falls back to the input so a display name that is already a raw name still
            // round-trips.
            return displayname;
        }

        /// <summary>
        /// Resolve the display name from an enumeration type and a name.
        /// </summary>
        /// <param name="enumtype">A definition enumeration type.</param>
        /// <param name="name">An actual name from the enumeration type.</param>
        /// <returns>The related display name. If the name is not found, the supplied
        /// name is returned.</returns>
        public static string ResolveDisplayNameEnum(Schema.enumerationType enumtype,
                                                    string name)
        {
            foreach (Schema.enumValueType enumValue in enumtype.value)
            {
                if (enumValue.name == name)
                {
                    return ResolveDisplayName(enumValue.displayname);
                }
            }
            // Falls back to the raw name so callers always get something to show.
            return name;
        }

        /// <summary>
        /// Expand repeatcounts in XML definition.
        /// </summary>
        /// <param name="definitionXML">XML in which to expand repeatcount.</param>
        /// <returns>An expanded definition.</returns>
        /// <remarks>Utility method, which can be used before calling any 'Factory.Create...'.</remarks>
        public static string ExpandRepeatCount(string definitionXML)
        {
            // Tracks whether anything was cloned, so an unchanged document is returned as the
            // original string without re-serializing.
            bool multiplied = false;
            XmlDocument xmldoc = new XmlDocument();
            // Disables resolution of external entities while loading the definition.
            xmldoc.XmlResolver = null;
            xmldoc.LoadXml(definitionXML);
            XmlNode hardware = xmldoc.DocumentElement["hardware"];
            if (hardware == null)
            {
                return definitionXML;
            }
            XmlNode devices = hardware["devices"];
            if (devices == null || devices.ChildNodes == null)
            {
                return definitionXML;
            }

            // Only the devices present before the loop are visited; appended clones come after the
            // enumerator position, and their repeatcount is already "1".
            foreach (XmlNode device in devices.ChildNodes)
            {
                if (device.Attributes != null && device.Attributes["repeatcount"] != null)
                {
                    // Throws FormatException for non-numeric text; a repeatcount of 0 or below
                    // still sets the attribute to "1" but adds no clones, leaving one device.
                    int repeat = Convert.ToInt32(
                                    device.Attributes["repeatcount"].InnerText,
                                    CultureInfo.InvariantCulture);

                    // Set before cloning so every copy carries "1" and is not expanded again; for
                    // example repeatcount 3 leaves the original plus two clones.
                    device.Attributes["repeatcount"].InnerText = "1";

                    for (int n = 0; n < repeat - 1; n++)
                    {
                        XmlNode newNode = device.CloneNode(true);
                        // Clones keep the original's attributes, including any device ID, so they
                        // share it until CreateNewDeviceIDs is called after creation.
                        device.ParentNode.AppendChild(newNode);
                        multiplied = true;
                    }
                }
            }
            if (multiplied)
            {
                StringBuilder result = new StringBuilder(256);
                XmlTextWriter writer = new XmlTextWriter(new StringWriter(result, CultureInfo.InvariantCulture));
                // The writer wraps a StringWriter, so the declaration written reports UTF-16
                // regardless of the source encoding.
                xmldoc.Save(writer);
                return result.ToString();
            }

            return definitionXML;
        }

        /// <summary>
        /// Create new IDs for devices.
        /// </summary>
        /// <param name="hardware">Generates ids for these hardware elements.</param>
        /// <remarks>Utility method, which can be used after calling 'Factory.Create...' to ensure
        /// new IDs are used for the created devices.</remarks>
        public static void CreateNewDeviceIDs(Schema.hardwareType hardware)
        {
            foreach (Schema.deviceType device in hardware.devices)
            {
                // Every device gets a fresh random ID, including devices that already had a unique
                // one.
                device.ID = System.Guid.NewGuid().ToString();
            }
        }

        /// <summary>
        /// Retrieves type-specific data from the definition.
        /// </summary>
        /// <param name="def">Definition to look in.</param>
        /// <param name="typeName">Type name to look for.</param>
        /// <returns>Either a <see cref="Schema.enumerationType"/> or a
        /// <see cref="Schema.datacontentType"/> - depending on the actual
        /// type definition, <c>null</c> is returned, if the type was not found.
        /// </returns>
        public static object GetTypeData(Schema.definition def, string typeName)
        {
            Schema.typeType typeDef = def.FindTypeByName(typeName);
            if (typeDef == null)
            {
                return null;
            }
            return GetTypeData(def, typeDef);
        }

        /// <summary>
        /// Retrieves type-specific data from the definition.
        /// </summary>
        /// <param name="def">Definition to look in.</param>
        /// <param name="type">The specific type data to retrieve.</param>
        /// <returns>Either a <see cref="Schema.enumerationType"/> or a
        /// <see cref="Schema.datacontentType"/> depending on the definition
        /// of the type, <c>null</c> is returned, if the type was not found.
        /// </returns>
        public static object GetTypeData(Schema.definition def, Schema.typeType type)
        {
            // Only the data and enumeration type kinds are handled; any other kind returns null.
            switch (type.typedef.typename)
            {
            case Schema.typename.data:
                foreach (Schema.typedefcontentType item in type.typedef.Items) {
            	    // Note: the cast is necessary due to an error in
            	    // in schema->class mapping.
                    Schema.datacontentType data = (Schema.datacontentType)item;
                    // The first item whose select condition matches wins, so an item with an empty
                    // select placed first shadows all later items.
                    if (MatchSelect(def, data.select)) {
                        return data;
                    }
                }
                break;
            case Schema.typename.enumeration:
                foreach (Schema.typedefcontentType item in type.typedef.Items) {
                    Schema.enumerationType en = (Schema.enumerationType)item;
                    if (MatchSelect(def, en.select)) {
                        return en;
                    }
                }
                break;
            }
            return null;
        }

        /// <summary>
        /// Retrieves a current enumeration type value.
        /// </summary>
        /// <param name="def">Definition to look in.</param>
        /// <param name="typeName">Type to look for.</param>
        /// <param name="currentValue">Current value used to locate the proper value in the <paramref name="typeName"/>.</param>
        /// <returns>A <see cref="Schema.enumValueType"/> if <paramref name="typeName"/> has
        /// a <paramref name="currentValue"/> and it refers to an enumeration, otherwise <c>null</c>.</returns>
        public static object GetCurrentData(Schema.definition def, string typeName, string currentValue)
        {
            object res = GetTypeData(def, typeName);
            // Enumerations return the matching enumValueType; a current value that matches no
            // entry yields null.
            if (res is Schema.enumerationType)
            {
                foreach (Schema.enumValueType value in ((Schema.enumerationType)res).value)
                {
                    // Ordinal case-sensitive comparison against the current culture, so "Auto" and
                    // "auto" are different entries.
                    if (String.Compare(value.name, currentValue) == 0)
                    {
                        return value;
                    }
                }
            }
            else if (res is Schema.datacontentType)
            {
                // Data content does not depend on the current value, so it is returned as is.
                return res;
            }
            return null;
        }

        /// <summary>
        /// Matches a hardware-element setting for a specific value.
        /// </summary>
        /// <param name="def">Definition to look in.</param>
        /// <param name="select">Selection string, <c>&lt;hwid&gt;|&lt;name&gt;=&lt;value&gt;</c>.</param>
        /// <returns><c>true</c> if the hardware-element setting has the specified value, <c>false</c> otherwise.</returns>
        private static bool MatchSelect(Schema.definition def, string select)
        {
            // An empty select means unconditional, so the item always applies.
            if (select.Length == 0)
            {
                return true;
            }
            // The select text has the form "hwid|name=value"; for "cam1|mode=night", parts are
            // "cam1", "mode" and "night". Fewer than three parts throws IndexOutOfRangeException,
            // and extra separators drop text past the third part.
            string[] parts = select.Split('|', '=');
            string value = GetStaticSettingValue(def, parts[0], parts[1]);
            if (value == null)
            {
                return false;
            }
            // The comparison is case-sensitive, so "Night" does not match "night".
            return String.Compare(value, parts[2]) == 0;
        }

        /// <summary>
        /// Performs initialization of driver settings based on the initial state in the capabilities section.
        /// </summary>
        /// <param name="definition">Definition holding static settings for the hardware and type definitions.</param>
        /// <param name="capabilities">Within where to look for initial values.</param>
        /// <param name="settings">Settings instance to initialize.</param>
        /// <remarks>This function does not clear <paramref name="settings"/> before performing this initialization.</remarks>
        public static void InitializeSettings(Schema.definition definition, Schema.capabilitiesType capabilities, DriverSettings settings)
        {
            // With no capabilities nothing is written, and existing entries in settings are kept.
            if (capabilities != null && capabilities.capability != null)
            {
                Schema.settingsType statics = null;

                if (definition.properties != null)
                {
                    statics = definition.FindSettingsByHwid(capabilities.hwid);
                }

                foreach (Schema.capabilityType capability in capabilities.capability)
                {
                    if (statics != null)
                    {
                        // A static value from the properties section takes precedence over the
                        // type's default for the same capability name.
                        Schema.settingType setting = statics.FindSettingByName(capability.name);
                        if (setting != null)
                        {
                            settings.Set(capabilities.hwid, capability.name, setting.value);
                            continue;
                        }
                    }

                    // Capabilities whose type name is unknown, or whose type data has no matching
                    // select, get no setting at all.
                    Schema.typeType type = definition.FindTypeByName(capability.type);

                    if (type != null)
                    {
                        object o = GetTypeData(definition, capability.type);
                        if (o is Schema.enumerationType)
                        {
                            settings.Set(capabilities.hwid, capability.name, ((Schema.enumerationType)o).defaultvalue);
                        }
                        else if (o is Schema.datacontentType)
                        {
                            Schema.datacontentType content = (Schema.datacontentType)o;
                            // PTZ control and preset types carry XML, which DecodeTypedValue does
                            // not support, so their default is stored unmodified.
                            if (type.typedef.datatype == Schema.datatype.ptzcontrol ||
                                type.typedef.datatype == Schema.datatype.ptzpresets)
                            {
                                // Keep the raw value for now, PTZ datatypes are xml.
                                settings.Set(capabilities.hwid, capability.name, content.defaultvalue);
                            }
                            else
                            {
                                // Decoding then encoding normalizes the default, for example
                                // "True" becomes "true" and "07" becomes "7"; a malformed default
                                // throws.
                                object onativetype = DefinitionUtility.DecodeTypedValue(type.typedef.datatype, content.defaultvalue);
                                settings.Set(capabilities.hwid, capability.name, DefinitionUtility.EncodeTypedValue(type.typedef.datatype, onativetype));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Methods used when rounding capability values to their closest match.
        /// </summary>
        /// <seealso cref="RoundCapabilityValue(RoundingMethod, Definition.Schema.definition, Definition.Schema.capabilityType, double)"/>
        public enum RoundingMethod
        {
            /// <summary>
            /// Nearest match.
            /// </summary>
            Nearest,

            /// <summary>
            /// Match - either equal to or lower than the value
            /// specified unless the value is below the minimum supported,
            /// in which case the minimum value is returned.
            /// </summary>
            LowerOrEqual,

            /// <summary>
            /// Match - either equal to or higher than the value specified
            /// unless the value is above the maximum supported, in which case
            /// the maximum value is returned.
            /// </summary>
            HigherOrEqual
        };

        /// <summary>
        /// Rounds a value for a capability to its closest match (<see cref="RoundingMethod"/>).
        /// </summary>
        /// <param name="method">Method to use for rounding.</param>
        /// <param name="def">Definition in which to look for capabilities.</param>
        /// <param name="cap">Capability to round to.</param>
        /// <param name="desiredValue">Value to match.</param>
        /// <returns>Value that can be used to set the capability.</returns>
        public static string RoundCapabilityValue(DefinitionUtility.RoundingMethod method, Definition.Schema.definition def, Schema.capabilityType cap, double desiredValue)
        {
            Schema.typeType typeData = def.FindTypeByName(cap.type);
            if (typeData == null)
            {
                throw new InvalidOperationException();
            }

            object valuesAndLimits = GetTypeData(def, typeData);

            if (valuesAndLimits is Schema.enumerationType)
            {
                // Tracks the smallest distance seen so far among values that qualified as a match
                // under the chosen method.
                double currentDifference = Double.MaxValue;

                // Despite its name this holds the smallest numeric enum value, used as a fallback
                // for LowerOrEqual when no "min" entry exists.
                double tMinDiff = Double.MaxValue;

                // Holds the largest numeric enum value, used as a fallback for HigherOrEqual when
                // no "max" entry exists.
                double tMaxDiff = Double.MinValue;

                Schema.enumerationType enumeration = valuesAndLimits as Schema.enumerationType;
                Schema.enumValueType matchVal = null;
                Schema.enumValueType minVal = null;
                Schema.enumValueType maxVal = null;
                Schema.enumValueType tMinVal = null;
                Schema.enumValueType tMaxVal = null;

                foreach (Schema.enumValueType val in enumeration.value)
                {
                    try
                    {
                        // Entries named "min" or "max" in any case are treated as symbolic limits
                        // and are never compared numerically.
                        if (String.Compare(val.name, "min", true) == 0)
                        {
                            minVal = val;
                            continue;
                        }
                        else if (String.Compare(val.name, "max", true) == 0)
                        {
                            maxVal = val;
                            continue;
                        }

                        // Non-numeric names throw here and are skipped by the catch below, so text
                        // values take no part in rounding.
                        double valueAsDouble = Convert.ToDouble(val.name, CultureInfo.InvariantCulture);

                        if (valueAsDouble < tMinDiff)
                        {
                            tMinDiff = valueAsDouble;
                            tMinVal = val;
                        }

                        if (valueAsDouble > tMaxDiff)
                        {
                            tMaxDiff = valueAsDouble;
                            tMaxVal = val;
                        }

                        double difference = Math.Abs(desiredValue - valueAsDouble);

                        bool useAsMatch = false;
                        // With values 10, 20, 30 and a desired 24, Nearest picks 20, LowerOrEqual
                        // 20, and HigherOrEqual 30.
                        if (difference < currentDifference)
                        {
                            // Only use the value if it in fact is the closest one
                            // known.
                            switch (method)
                            {
                            case RoundingMethod.Nearest:
                                useAsMatch = true;
                                break;
                            case RoundingMethod.LowerOrEqual:
                                useAsMatch = valueAsDouble <= desiredValue;
                                break;
                            case RoundingMethod.HigherOrEqual:
                                useAsMatch = valueAsDouble >= desiredValue;
                                break;
                            }
                        }

                        if (useAsMatch)
                        {
                            matchVal = val;
                            currentDifference = difference;
                        }
                    }
                    catch (Exception)
                    {
                    }
                }

                // No qualifying value, for example a desired 5 with LowerOrEqual over 10, 20, 30,
                // falls back to the "min" entry or else to the lowest numeric value.
                switch (method)
                {
                case RoundingMethod.LowerOrEqual:
                    if (matchVal == null)
                    {
                        if (minVal != null)
                        {
                            matchVal = minVal;
                        }
                        else if (tMinVal != null)
                        {
                            matchVal = tMinVal;
                        }
                    }
                    break;
                case RoundingMethod.HigherOrEqual:
                    // Opposite rounding of LowerOrEqual
                    if (matchVal == null)
                    {
                        if (maxVal != null)
                        {
                            matchVal = maxVal;
                        }
                        else if (tMaxVal != null)
                        {
                            matchVal = tMaxVal;
                        }
                    }
                    break;
                default:
                case RoundingMethod.Nearest:
                    break;
                }

                // Reached when the enum has no numeric entries, or only for Nearest with an empty
                // list.
                if (matchVal == null)
                {
                    System.Diagnostics.Trace.WriteLine("DefinitionUtility.RoundCapabilityValue did not succeed - using default value");
                    return enumeration.defaultvalue;
                }
                return matchVal.name;
            }
            else if (valuesAndLimits is Schema.datacontentType)
            {
                Schema.datacontentType limits = valuesAndLimits as Schema.datacontentType;
                switch (typeData.typedef.datatype)
                {
                case Schema.datatype.@int:
                    // Convert.ToInt32 on a double rounds half to even, so 2.5 becomes 2 when no
                    // resolution applies.
                    int valueQI = Convert.ToInt32(desiredValue, CultureInfo.InvariantCulture);
                    if (limits.resolution != null)
                    {
                        int resI = (int)DefinitionUtility.DecodeTypedValue(typeData.typedef.datatype, limits.resolution);
                        if (resI != 0)
                        {
                            // The grid is anchored at minvalue, else maxvalue, else zero.
                            int resIRef = 0;
                            if (limits.minvalue != null)
                            {
                                resIRef = (int)DefinitionUtility.DecodeTypedValue(typeData.typedef.datatype, limits.minvalue);
                            }
                            else if (limits.maxvalue != null)
                            {
                                resIRef = (int)DefinitionUtility.DecodeTypedValue(typeData.typedef.datatype, limits.maxvalue);
                            }

                            switch (method)
                            {
                            case RoundingMethod.Nearest:
                                // With min 1, resolution 5 and desired 9, (9-1)/5 = 1.6 rounds to
                                // 2, giving 11; Floor gives 6 and Ceiling gives 11.
                                valueQI = Convert.ToInt32(resIRef + resI * Math.Round(((desiredValue - resIRef) / resI)));
                                break;
                            case RoundingMethod.LowerOrEqual:
                                valueQI = Convert.ToInt32(resIRef + resI * Math.Floor(((desiredValue - resIRef) / resI)));
                                break;
                            case RoundingMethod.HigherOrEqual:
                                valueQI = Convert.ToInt32(resIRef + resI * Math.Ceiling(((desiredValue - resIRef) / resI)));
                                break;
                            default:
                                valueQI = (int)DefinitionUtility.DecodeTypedValue(typeData.typedef.datatype, limits.defaultvalue);
                                break;
                            }
                        }
                    }

                    // Clamping comes after snapping, so a snapped value beyond a limit is pulled
                    // back to the limit even if it is off the grid.
                    if (limits.minvalue != null)
                    {
                        int min = (int)DefinitionUtility.DecodeTypedValue(typeData.typedef.datatype, limits.minvalue);
                        valueQI = Math.Max(min, valueQI);
                    }
                    if (limits.maxvalue != null)
                    {
                        int max = (int)DefinitionUtility.DecodeTypedValue(typeData.typedef.datatype, limits.maxvalue);
                        valueQI = Math.Min(max, valueQI);
                    }

                    return DefinitionUtility.EncodeTypedValue(typeData.typedef.datatype, valueQI);

                case Schema.datatype.@double:
                    double valueQD = desiredValue;
                    if (limits.resolution != null)
                    {
                        double resD = (double)DefinitionUtility.DecodeTypedValue(typeData.typedef.datatype, limits.resolution);
                        if (resD != 0)
                        {
                            // Same anchoring as the int case; the result can carry floating error,
                            // such as 0.30000000000000004 for a 0.1 resolution.
                            double resDRef = 0;

                            if (limits.minvalue != null)
                            {
                                resDRef = (double)DefinitionUtility.DecodeTypedValue(typeData.typedef.datatype, limits.minvalue);
                            }
                            else if (limits.maxvalue != null)
                            {
                                resDRef = (double)DefinitionUtility.DecodeTypedValue(typeData.typedef.datatype, limits.maxvalue);
                            }

                            switch (method)
                            {
                            case RoundingMethod.Nearest:
                                valueQD = resDRef + resD * Math.Round(((desiredValue - resDRef) / resD));
                                break;
                            case RoundingMethod.LowerOrEqual:
                                valueQD = resDRef + resD * Math.Floor(((desiredValue - resDRef) / resD));
                                break;
                            case RoundingMethod.HigherOrEqual:
                                valueQD = resDRef + resD * Math.Ceiling(((desiredValue - resDRef) / resD));
                                break;
                            default:
                                valueQD = (double)DefinitionUtility.DecodeTypedValue(typeData.typedef.datatype, limits.defaultvalue);
                                break;
                            }
                        }
                    }

                    if (limits.minvalue != null)
                    {
                        double min = (double)DefinitionUtility.DecodeTypedValue(typeData.typedef.datatype, limits.minvalue);
                        valueQD = Math.Max(min, valueQD);
                    }
                    if (limits.maxvalue != null)
                    {
                        double max = (double)DefinitionUtility.DecodeTypedValue(typeData.typedef.datatype, limits.maxvalue);
                        valueQD = Math.Min(max, valueQD);
                    }

                    return DefinitionUtility.EncodeTypedValue(typeData.typedef.datatype, valueQD);

                default:
                    // Only int and double data types can be rounded; other data types throw
                    // ArgumentException.
                    throw new ArgumentException();
                }
            }
            else
            {
                // A type whose select conditions match nothing yields no data, which ends here.
                throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// Checks if a device supports PTZ.
        /// </summary>
        /// <param name="def">Device definition to check.</param>
        /// <param name="deviceSettings">Settings for a specific device based on <paramref name="def"/>.</param>
        /// <returns><c>true</c> if PTZ is supported, <c>false</c> otherwise.</returns>
        public static bool IsPtzEnabled(DeviceDefinition def, DriverSettings deviceSettings)
        {
            return GetPtzSupportFromReferenceId(def, deviceSettings, TypeReferenceIds.PTZEnabled);
        }

        /// <summary>
        /// Checks if a device supports Ipix.
        /// </summary>
        /// <param name="def">Device definition to check.</param>
        /// <param name="deviceSettings">Settings for a specific device based on <paramref name="def"/>.</param>
        /// <returns><c>true</c> if Ipix is supported, <c>false</c> otherwise.</returns>
        public static bool IsIpix(DeviceDefinition def, DriverSettings deviceSettings)
        {
            return GetPtzSupportFromReferenceId(def, deviceSettings, TypeReferenceIds.PTZIpix);
        }

        /// <summary>
        /// Gets the PTZ support for a device.
        /// </summary>
        /// <param name="def">Device definition to check.</param>
        /// <param name="deviceSettings">Settings for a specific device based on <paramref name="def"/>.</param>
        /// <returns><see cref="DevicePtzSupport"/> reflecting the support for a device.</returns>
        public static DevicePtzSupport GetPtzSupport(DeviceDefinition def, DriverSettings deviceSettings)
        {
            DevicePtzSupport support = new DevicePtzSupport();
            support.Enabled = GetPtzSupportFromReferenceId(def, deviceSettings, TypeReferenceIds.PTZEnabled);
            support.CenterAndZoomToRectangle = GetPtzSupportFromReferenceId(def, deviceSettings, TypeReferenceIds.PTZCenterAndZoomToRectangle);
            support.CenterOnPositionInView = GetPtzSupportFromReferenceId(def, deviceSettings, TypeReferenceIds.PTZCenterOnPositionInView);
            support.Diagonal = GetPtzSupportFromReferenceId(def, deviceSettings, TypeReferenceIds.PTZDiagonalSupport);
            support.Home = GetPtzSupportFromReferenceId(def, deviceSettings, TypeReferenceIds.PTZHomeSupport);
            support.Ipix = GetPtzSupportFromReferenceId(def, deviceSettings, TypeReferenceIds.PTZIpix);

            return support;
        }

        /// <summary>
        /// Gets the device's PTZ control for a specified reference id.
        /// </summary>
        /// <param name="def">Device definition to use when checking for PTZ support.</param>
        /// <param name="deviceSettings">Device datasource/settings for the <paramref name="def"/> instance.</param>
        /// <param name="ptzCapabilityGuid">The reference id that identifies the PTZ control.</param>
        /// <returns><see cref="DevicePtzCapabilityControl"/> if the device has support for the control,
        /// <c>null</c> otherwise.</returns>
        public static DevicePtzCapabilityControl GetPtzCapabilityControl(DeviceDefinition def, DriverSettings deviceSettings, Guid ptzCapabilityGuid)
        {
            string displayName, capabilityName, value;
            if (!GetPtzSettingFromReferenceId(def, deviceSettings, ptzCapabilityGuid, out capabilityName, out displayName, out value))
            {
                return null;
            }

            return new DevicePtzCapabilityControl(ptzCapabilityGuid, capabilityName, displayName, value);
        }

        /// <summary>
        /// Gets the device's list of PTZ controls.
        /// </summary>
        /// <param name="def">Device definition to use when checking for PTZ support.</param>
        /// <param name="deviceSettings">Device datasource/settings for the <paramref name="def"/> instance.</param>
        /// <returns>List of <see cref="DevicePtzCapabilityControl"/> representing the different controls that the device supports.</returns>
        public static DevicePtzCapabilityControl[] GetPtzCapabilities(DeviceDefinition def, DriverSettings deviceSettings)
        {
            List<DevicePtzCapabilityControl> controls = new List<DevicePtzCapabilityControl>();
            if (def.PTZSettings != null)
            {
                string value;
                foreach (CapabilityDefinition capability in def.PTZSettings.Capabilities)
                {
                    if (capability.TypeDefinition.DataType == Schema.datatype.ptzcontrol)
                    {
                        value = deviceSettings.Get(def.PTZSettings.Hwid.Text, capability.Name);
                        if (value != null)
                        {
                            controls.Add(new DevicePtzCapabilityControl(capability.TypeDefinition.ReferenceId,
                                                capability.Name,
                                                capability.TypeDefinition.DisplayNameResolved,
                                                value));
                        }
                    }
                }
            }
            return controls.ToArray();
        }

        /// <summary>
        /// Gets a PTZ support setting from a specified reference id (that refers to a predefined settings type).
        /// </summary>
        /// <param name="def">Device definition to use when checking for PTZ support.</param>
        /// <param name="deviceSettings">Device datasource/settings for the <paramref name="def"/> instance.</param>
        /// <param name="ptzCapabilityGuid">Reference id to a predefined settings type.</param>
        /// <returns>Value indicating PTZ support.</returns>
        private static bool GetPtzSupportFromReferenceId(DeviceDefinition def, DriverSettings deviceSettings, Guid ptzCapabilityGuid)
        {
            string capabilityName, displayName, value;
            if (!GetPtzSettingFromReferenceId(def, deviceSettings, ptzCapabilityGuid, out capabilityName, out displayName, out value))
            {
                return false;
            }
            try
            {
                // A value that is not "true" or "false" is reported as unsupported instead of
                // throwing.
                return (bool)DecodeTypedValue(Schema.datatype.@bool, value);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Gets the PTZ support setting (from a specified reference id that refers to a predefined settings type).
        /// </summary>
        /// <param name="def">Device definition to use when checking for PTZ support.</param>
        /// <param name="deviceSettings">Device datasource/settings for the <paramref name="def"/> instance.</param>
        /// <param name="ptzCapabilityGuid">Reference id to a predefined settings type.</param>
        /// <param name="capabilityName">Will upon return include the name of the associated
        /// capability control name if null is not returned.</param>
        /// <param name="displayName">Will upon return include the display name of the associated
        /// capability control if null is not returned.</param>
        /// <param name="value">Will upon return include the value (as raw string).</param>
        /// <returns><c>true</c> if the reference id was found and the operation was successful,
        /// <c>false</c> otherwise.</returns>
        /// <remarks>
        /// <para>
        /// Use on types where the reference id has been set and the type is a boolean as shown in the example:
        /// </para>
        /// <example>
        /// <code title="Reference Sample">
        /// else if ((def is deviceDefinitionType) &amp;&amp; (deviceDefinition.PTZSettings != null))
        /// {
        ///     CapabilityDefinition foundCapability = from capability in deviceDefinition.PTZSettings.Capabilities) where capability.TypeDefinition.ReferenceId == VideoOS.Common.Definition.PTZ.TypeReferenceIds.PTZEnabled select capability;
        /// 
        ///    string val = deviceSettings.Get(deviceDefinition.PTZSettings.Hwid.Text, foundCapability.Name);
        ///    if (val != null)
        ///        return (val == "true");
        /// }
        /// return false;
        /// </code>
        /// </example>
        /// </remarks>
        private static bool GetPtzSettingFromReferenceId(
            DeviceDefinition def,
            DriverSettings deviceSettings,
            Guid ptzCapabilityGuid,
            out string capabilityName,
            out string displayName,
            out string value)
        {
            value = null;
            capabilityName = null;
            displayName = null;
            if (def.PTZSettings == null)
            {
                return false;
            }

            // Lookup is by the predefined reference id, so a driver can name the capability
            // anything.
            CapabilityDefinition foundCapability = def.PTZSettings.Capabilities.FindByTypeReferenceId(ptzCapabilityGuid);
            if (foundCapability == null)
            {
                return false;
            }

            // A missing setting means unsupported, and the out values stay null.
            value = deviceSettings.Get(def.PTZSettings.Hwid.Text, foundCapability.Name);
            if (value == null)
            {
                return false;
            }
            capabilityName = foundCapability.Name;
            displayName = foundCapability.TypeDefinition.DisplayNameResolved;
            return true;
        }

        /// <summary>
        /// Gets the preset configuration for a specific device or by using defaults.
        /// </summary>
        /// <param name="def">Definition to analyze.</param>
        /// <param name="deviceSettings">Settings for a specific <paramref name="def"/> instance.</param>
        /// <returns>The assembled preset configuration.</returns>
        public static DevicePresetConfiguration GetDevicePresetConfiguration(DeviceDefinition def, DriverSettings deviceSettings)
        {
            if (def.PTZSettings == null)
            {
                throw new Exception("Definition does not contain a PTZ settings section.");
            }

            CapabilityDefinition foundCapability = def.PTZSettings.Capabilities.FindByTypeReferenceId(Definition.TypeReferenceIds.PTZPresetConfiguration);
            if (foundCapability == null)
            {
                throw new Exception("Definition does not contain a preset configuration capability.");
            }

            // Uses the capability's own hwid, unlike the other PTZ lookups, which use the PTZ
            // settings hwid.
            string xml = deviceSettings.Get(foundCapability.Hwid.Text, foundCapability.Name);
            if (xml == null)
            {
                throw new Exception("No preset configuration setting was found for the device.");
            }
            return DevicePresetConfiguration.LoadXml(xml);
        }

        /// <summary>
        /// Gets the display value for a specific capability.
        /// </summary>
        /// <param name="def">Main definition to look within.</param>
        /// <param name="settings">Current device settings to use as data source.</param>
        /// <param name="capabilityTypeReferenceId">Reference id of the capability to look up.</param>
        /// <returns>Display value typically used in user interfaces/printing.</returns>
        /// <remarks>If this method is unable to find the proper the reference id specified, or when it's unable to
        /// resolve the type/display value for an enumeration, it will return <c>null</c>.
        /// In case of a reference to a capability of the type <c>datacontent</c> the raw string value for the
        /// capability is returned.
        /// </remarks>
        public static string GetCapabilityDisplayValue(MainDefinition def, DriverSettings settings, Guid capabilityTypeReferenceId)
        {
            // Assumes the capabilities section exists and one capability matches; otherwise this
            // throws NullReferenceException at the capability access.
            string[] typeNames = def.Base.FindTypeNamesByReferenceId(capabilityTypeReferenceId.ToString());
            Schema.capabilityType capability = def.Base.hardware.capabilities.FindCapabilityByTypeNames(typeNames);
            string rawValue = settings.Get(def.Base.hardware.capabilities.hwid, capability.name);

            if (rawValue == null)
            {
                return null;
            }
 
            object enumOrData = GetCurrentData(def.Base, capability.type, rawValue);
            if (enumOrData is Schema.enumValueType)
            {
                // Enum values are shown by display name; a raw value not in the enum returns null.
                return ((Schema.enumValueType)enumOrData).displayname.Value;
            }
            else if (enumOrData is Schema.datacontentType)
            {
                // Return rawValue
                return rawValue;
            }
            return null;
        }
    }
}
