/*
 * Turns Configuration API properties into REST-style JSON fragments. ConfigApiRelatedJsonBuilder
 * extends JsonBuilder with helpers that map each property key to a field name through the shared
 * NameConvert. Each helper then writes the value as a string, number, boolean, nested array or
 * link object. Path values become {type, id} link objects, and ids that parse as GUIDs are
 * normalized by IdToLower. Nested arrays are built in a separate array builder and reach the outer
 * builder only after every element succeeded. The small static classes hold category names, UI
 * importance levels and fixed tool option ids.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using VideoOS.Platform.Proxy.ConfigApi;
using VideoOS.Platform.JsonHandling;

namespace VideoOS.Platform.Proxy.RestApi.ConfigApiRelated
{
    internal class ConfigApiRelatedJsonBuilder : JsonBuilder
    {
        /// <summary>
        /// One converter shared by every instance and static helper here; assigning another
        /// INameConvert changes field naming for all later calls, not just for one builder.
        /// </summary>
        internal static INameConvert NameConvert { get; set; } = new NameConvert();

        public ConfigApiRelatedJsonBuilder(bool array) : base(array)
        {
        }

        public void AppendPropertyKeyValue(string itemType, string key, string value)
        {
            // The value goes through AppendKeyValue, the call used elsewhere for prebuilt JSON
            // such as inner.ToJson(), so callers pass JSON text rather than a plain string.
            AppendKeyValue(NameConvert.PropertyKeyToField(itemType, key), value);
        }

        public void AppendPropertyKeyStringValue(string itemType, string key, string value)
        {
            // Only non-null values are escaped; null is handed on unchanged to AppendKeyString.
            AppendKeyString(NameConvert.PropertyKeyToField(itemType, key), value == null ? null : JsonUtilities.JsonEscape(value));
        }

        /// <summary>
        /// Writes the value as a JSON number when it parses. Null or empty gives a null value, and
        /// text that is not an int is traced and written as is. A valid int is re-rendered in
        /// invariant form, so "+007" is written as 7.
        /// </summary>
        public void AppendPropertyInt(string itemType, string key, string intValue)
        {
            var iValue = 0;
            if (string.IsNullOrEmpty(intValue))
            {
                AppendPropertyKeyValue(itemType, key, null);
                return;
            }

            if (!string.IsNullOrEmpty(intValue) && !int.TryParse(intValue, out iValue))
            {
                // The raw text is kept rather than dropped, so the field still appears in the
                // output.
                Trace.WriteLine("Invalid INT content from ConfigAPI: " + key + ", has value:" + intValue);
                AppendPropertyKeyValue(itemType, key, intValue);
                return;
            }

            AppendPropertyKeyValue(itemType, key, iValue.ToString(CultureInfo.InvariantCulture));
        }

        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase",
            Justification = "Need to be lowercase")]
        public void AppendPropertyTick(string itemType, string key, string boolValue)
        {
            // bool.TryParse accepts true and false in any letter case and fails on null; any
            // failure traces the bad value and writes false, so the field is always present.
            if (!bool.TryParse(boolValue, out bool bValue) || boolValue == null)
            {
                Trace.WriteLine("Invalid TICK content from ConfigAPI: " + key + ", has value:" + boolValue);
                AppendElement(NameConvert.PropertyKeyToField(itemType, key), "false");
                return;
            }

            // The original text is lowercased, so "True" becomes the JSON literal true.
            AppendElement(NameConvert.PropertyKeyToField(itemType, key), boolValue.ToLowerInvariant());
        }

        /// <summary>
        /// Writes a property whose value is a configuration item path: a non-folder path becomes a
        /// {type, id} link object, and anything else is written as a plain string. When Value is
        /// blank, the first ValueTypeInfos entry named PathItemType or Path, in list order, decides
        /// the item type. A PathItemType entry, or a Path entry without '[', only names an item
        /// type, so the link keeps Guid.Empty as its id.
        /// </summary>
        public static void AppendPropertyPath(JsonBuilder jsonBuilder, ConfigurationApi.ClientService.Property property)
        {
            if (jsonBuilder == null)
                throw new ArgumentNullException(nameof(jsonBuilder));
            if (property == null)
                throw new ArgumentNullException(nameof(property));

            // Defaults for when no path sets them: the id stays Guid.Empty, and the key conversion
            // below uses an empty item type.
            var dItemType = "";
            var id = Guid.Empty.ToString();
            bool builtValue = false;
            if (!string.IsNullOrWhiteSpace(property.Value))
            {
                var cip = ConfigurationItemPath.CreatePath(property.Value);
                // A folder path leaves builtValue false, so the raw Value is written as a string
                // under a key converted with an empty item type.
                if (cip.IsFolder)
                {
                    // Folder links cannot be relevant
                    builtValue = false;
                }
                else
                {
                    builtValue = true;
                    dItemType = cip.ItemType;
                    id = cip.Id;
                }
            }
            else if (property.ValueTypeInfos != null)
            {
                // Have to dig for some information...
                foreach (var vti in property.ValueTypeInfos)
                {
                    if (vti.Name == "PathItemType")
                    {
                        dItemType = vti.Value;
                        builtValue = true;
                        break;
                    }

                    if (vti.Name == "Path")
                    {
                        // A Path value containing '[' is read as a full item path, so both its
                        // item type and its id are taken from it.
                        if (vti.Value.Contains('['))
                        {
                            // A link
                            var cip = new ConfigurationItemPath(vti.Value);
                            dItemType = cip.ItemType;
                            id = cip.Id;
                        }
                        else
                        {
                            dItemType = vti.Value;
                        }

                        builtValue = true;
                        break;
                    }
                }
            }

            if (builtValue)
            {
                var LinkValue = new LinkValue(dItemType, id);
                // The link is built with LinkValue's two-argument constructor, which leaves
                // Relation unset, and its {type, id} object is appended under the key converted
                // with the discovered item type.
                jsonBuilder.AppendElement(NameConvert.PropertyKeyToField(dItemType, property.Key), LinkValue.Serialize(true));
            }
            else
            {
                // When no link could be built, falls back to the raw Value, which may be null or
                // blank here.
                jsonBuilder.AppendKeyString(NameConvert.PropertyKeyToField(dItemType, property.Key),
                    property.Value);
            }
        }

        /// <summary>
        /// Writes item paths separated by ',' or ';' as an array of {type, id} objects under the
        /// key converted with the given itemType. Empty segments are skipped, so "A;;B," yields two
        /// elements. A blank Value gives an array with no elements.
        /// </summary>
        public static void AppendPropertyPathList(ConfigApiRelatedJsonBuilder jsonBuilder, string itemType, ConfigurationApi.ClientService.Property property)
        {
            if (jsonBuilder == null)
                throw new ArgumentNullException(nameof(jsonBuilder));
            if (property == null)
                throw new ArgumentNullException(nameof(property));

            var inner = new ConfigApiRelatedJsonBuilder(true);
            if (!string.IsNullOrWhiteSpace(property.Value))
            {
                var values = property.Value.Split(new[] { ',', ';' });
                foreach (var value in values)
                {
                    if (string.IsNullOrEmpty(value)) continue;
                    var linkJsonBuilder = new ConfigApiRelatedJsonBuilder(false);
                    var cip = ConfigurationItemPath.CreatePath(value);

                    string resourcePlural;
                    try
                    {
                        // Item types the converter does not know are written with type "Unknown"
                        // instead of failing the whole list; other exceptions still propagate.
                        resourcePlural = NameConvert.FolderItemTypeToResourcePlural(cip.ItemType);
                    }
                    catch (ResourceNotFoundException)
                    {
                        resourcePlural = "Unknown";
                    }

                    linkJsonBuilder.AppendKeyString("type", resourcePlural);
                    linkJsonBuilder.AppendKeyString("id", IdToLower(cip.Id));
                    inner.AppendElement(linkJsonBuilder.ToJson());
                }
            }

            // The array's JSON text goes in through AppendPropertyKeyValue, so it is not quoted as
            // a string.
            jsonBuilder.AppendPropertyKeyValue(itemType, property.Key, inner.ToJson());
        }

        /// <summary>
        /// Writes ValueArray as a JSON array chosen by the ArrayValueType entry: a missing type or
        /// "String" gives strings, "Int" gives numbers, and anything else throws. Every failure
        /// throws before anything reaches jsonBuilder, which is left unchanged. For example,
        /// ["1","x"] with Int fails on "x" after 1 went only into the discarded inner builder.
        /// </summary>
        public static void AppendPropertyArray(ConfigApiRelatedJsonBuilder jsonBuilder, string itemType, ConfigurationApi.ClientService.Property property)
        {
            if (property.IsSettable == false) // Skip read only properties 
                return;

            if (jsonBuilder == null)
                throw new ArgumentNullException(nameof(jsonBuilder));
            if (property == null)
                throw new ArgumentNullException(nameof(property));

            var inner = new ConfigApiRelatedJsonBuilder(true);
            if (property.ValueArray == null)
                throw new ArgumentException(FormattableString.Invariant($"Value array is null."), nameof(property));

            // Value is split on ',' and ';' only when ValueArray is empty, so a non-empty
            // ValueArray wins over Value.
            if (!string.IsNullOrEmpty(property.Value))
            {
                if (property.ValueArray == null || property.ValueArray.Length <= 0)
                    property.ValueArray = property.Value.Split(new[] { ',', ';' });
            }

            // Only the first ArrayValueType entry counts; a null ValueTypeInfos leaves the type
            // null, which is handled as String.
            var arrayValueType = property.ValueTypeInfos?.FirstOrDefault(vti => vti.Name == "ArrayValueType")?.Value;
            if (arrayValueType == "String" || arrayValueType == null)
            {
                foreach (var valueArrayItem in property.ValueArray)
                {
                    if (valueArrayItem == null)
                        throw new ArgumentException(FormattableString.Invariant($"Invalid value for string arrary. Value: <NULL>"), nameof(property));

                    inner.AppendElementString(valueArrayItem);
                }
            }
            else if (arrayValueType == "Int")
            {
                foreach (var valueArrayItem in property.ValueArray)
                {
                    // Parsed with the invariant culture and integer style, so "1.5" or "1,000"
                    // throws rather than being rounded or grouped.
                    if (!int.TryParse(valueArrayItem, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out var iValue))
                        throw new ArgumentException(FormattableString.Invariant($"Invalid value for int arrary. Value: {valueArrayItem ?? "<NULL>"}"), nameof(property));

                    inner.AppendElementInt(iValue);
                }
            }
            else
            {
                throw new ArgumentException(FormattableString.Invariant($"Not supported value type info name. Value: {arrayValueType ?? "<NULL>"}"), nameof(property));
            }

            jsonBuilder.AppendPropertyKeyValue(itemType, property.Key, inner.ToJson());
        }

        /// <summary>
        /// Any text Guid.TryParse accepts comes back in the lowercase hyphenated form, so braced
        /// uppercase GUID text loses its braces and case. Anything else, including null or empty,
        /// is returned unchanged.
        /// </summary>
        public static string IdToLower(string id)
        {
            if (!string.IsNullOrEmpty(id) && Guid.TryParse(id, out var guidValue))
                return guidValue.ToString();  // Uses lowercase for all recordingservers and devices
            return id;
        }

        /// <summary>
        /// Escapes the value but writes the key exactly as given, without NameConvert.
        /// </summary>
        public static void AppendOptionKeyString(JsonBuilder jsonBuilder, string key, string value)
        {
            if (jsonBuilder == null)
                throw new ArgumentNullException(nameof(jsonBuilder));

            jsonBuilder.AppendKeyString(key, JsonUtilities.JsonEscape(value));
        }

        /// <summary>
        /// Passes methodId to the key conversion. For the DataSource of a GenericEvent, any
        /// embedded item path in the value is first rewritten by CheckConvertPath.
        /// </summary>
        internal static void AppendPropertyKeyString(JsonBuilder jsonBuilder, string itemType, string key, string value, string methodId)
        {
            if (jsonBuilder == null)
                throw new ArgumentNullException(nameof(jsonBuilder));

            if (itemType == "GenericEvent" && key == "DataSource")
                value = JsonConvertUtilities.CheckConvertPath(value);

            jsonBuilder.AppendKeyString(NameConvert.PropertyKeyToField(itemType, key, methodId),
                JsonUtilities.JsonEscape(value));
        }
    }

    internal static class ItemCategories
    {
        internal static string Group = "Group";
        internal static string Item = "Item";
        internal static string ChildItem = "ChildItem";
    }

    internal static class UIImportance
    {
        public static int Default = 0;
        public static int Hidden = 1;        // UI Not shown 
        public static int Summary = 2;       // Show in summary
        public static int Disabled = 3;      // UI Not shown
        public static int Password = 4;      // UI Show hidden character in the edit box
    }

    /// <summary>
    /// Fixed GUIDs naming tool options, parsed once when the class is first used.
    /// </summary>
    internal static class ToolOptionIds
    {
        public static Guid RecordingServerToolOptionId =  Guid.Parse("F88BEA98-FD49-406B-A504-C2D2EE7E01DE");
        public static Guid ServerLogToolOptionId = Guid.Parse("1B6516E0-D257-4EF6-B642-E50C650DEBBB");
        public static Guid BookmarkToolOptionId = Guid.Parse("CEA9E61B-55E9-4231-BC92-D7266A66B880");
        public static Guid PrivacySettingsToolOptionId = Guid.Parse("A36B973E-EB89-4CD9-8F44-5628C1E7F032");
    }
}
