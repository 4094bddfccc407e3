/*
 * Converts Configuration API property values into JSON fields for the REST API, translating each
 * property key into a field name through the shared NameConvert before appending it to the
 * inherited JsonBuilder. Scalar helpers normalise ints, doubles and booleans, and path values
 * become small type/id link objects built by LinkValue. Lists, arrays and dictionaries are first
 * built in a separate CorpJsonBuilder in array mode, and its ToJson output is appended as one raw
 * value under the converted key. String values go through FastJsonEscape, which escapes only
 * backslash, double quote and characters below 32.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;

using VideoOS.ConfigurationAPI;
using VideoOS.Management.Server.ConfigurationApi;
using VideoOS.Platform.JsonHandling;
using VideoOS.Platform.Proxy.RestApi;

namespace VideoOS.Management.Server.RestApi
{
    /// <summary>
    /// Json builder which converts Configuration API data to new Corporate REST API data.
    /// </summary>
    internal class CorpJsonBuilder : JsonBuilder
    {
        /// <summary>
        /// Static and settable, so every builder shares one converter; replacing it changes field
        /// naming for all instances at once.
        /// </summary>
        internal static INameConvert NameConvert { get; set; } = new NameConvert();

        /// <summary>
        /// Used for a quick IndexOfAny scan, so strings with nothing to escape are returned as they
        /// are, without allocating.
        /// </summary>
        private static readonly char[] JsonSpecialChars = new[] { '\\', '"' };

        /// <summary>
        /// Initializes a new instance of the <see cref="CorpJsonBuilder"/> class.
        /// </summary>
        /// <param name="array">True if the builder creates a Json array</param>
        internal CorpJsonBuilder(bool array = false) : base(array)
        {
        }

        /// <summary>
        /// High-performance JSON string escaping: only escapes backslash, double-quote, and control characters.
        /// Other small optimizations: early return, High-performance string builder
        /// </summary>
        internal static string FastJsonEscape(string value)
        {
            // Null and empty both come back as an empty string, so callers never receive null from
            // this method.
            if (string.IsNullOrEmpty(value) == true)
            {
                return "";
            }

            // First pass only decides whether escaping is needed at all; the control-character
            // loop runs only when no quote or backslash was found.
            var need = value.IndexOfAny(JsonSpecialChars) >= 0;
            if (!need)
            {
                for (int i = 0; i < value.Length; i++)
                {
                    if (value[i] < 32)
                    {
                        need = true;
                        break;
                    }
                }
            }

            if (!need)
            {
                return value;
            }

            var sb = new StringBuilder(value.Length + 64);
            foreach (var c in value)
            {
                switch (c)
                {
                    case '"':
                    case '\\':
                        sb.Append('\\');
                        sb.Append(c);
                        break;
                    default:
                        if (c < 32)
                        {
                            sb.Append(string.Format(CultureInfo.InvariantCulture, "\\u{0:x4}", (int)c));
                        }
                        else
                        {
                            sb.Append(c);
                        }
                        break;
                }
            }
            return sb.ToString();
        }

        public void AppendPropertyKeyValue(string itemType, string key, string value)
        {
            // The value is passed to AppendKeyValue without escaping, so callers must hand in text
            // that is already valid JSON, such as a number or a serialized object or array.
            AppendKeyValue(NameConvert.PropertyKeyToField(itemType, key, false), value);
        }

        public void AppendPropertyKeyStringValue(string itemType, string key, string value)
        {
            // Unlike AppendPropertyKeyValue, this escapes the value first and writes it with
            // AppendKeyString.
            AppendKeyString(NameConvert.PropertyKeyToField(itemType, key, false), FastJsonEscape(value));
        }

        public void AppendPropertyInt(string itemType, string key, string intValue)
        {
            // Null or empty input passes null as the value, rather than 0.
            if (string.IsNullOrEmpty(intValue))
            {
                AppendPropertyKeyValue(itemType, key, null);
            }
            else
            {
                int intValueInt = 0;
                // Text that does not parse is traced and then still written as it is, not dropped.
                if (!int.TryParse(intValue, out intValueInt))
                {
                    System.Diagnostics.Trace.WriteLine("Invalid INT content from ConfigAPI: " + key + ", has value:" + intValue);
                    AppendPropertyKeyValue(itemType, key, intValue);
                }
                else
                {
                    // Re-formatting with the invariant culture normalises the number, e.g. "007"
                    // is written as 7.
                    AppendPropertyKeyValue(itemType, key, intValueInt.ToString(CultureInfo.InvariantCulture));
                }
            }
        }

        public void AppendPropertyDouble(string itemType, string key, string doubleValue)
        {
            if (string.IsNullOrEmpty(doubleValue))
            {
                AppendPropertyKeyValue(itemType, key, null);
            }
            else
            {
                double doubleValueDouble = 0;
                // NumberStyles.Float with the invariant culture accepts a dot decimal and an
                // exponent, e.g. "1.50" and "1e3"; a comma decimal such as "1,5" fails and takes
                // the trace branch.
                if (!double.TryParse(doubleValue, NumberStyles.Float, CultureInfo.InvariantCulture, out doubleValueDouble))
                {
                    System.Diagnostics.Trace.WriteLine("Invalid double content from ConfigAPI: " + key + ", has value:" + doubleValue);
                    AppendPropertyKeyValue(itemType, key, doubleValue);
                }
                else
                {
                    // The invariant culture parses "NaN", and that value is written as null, so no
                    // NaN token reaches the output.
                    if (double.IsNaN(doubleValueDouble))
                    {
                        AppendPropertyKeyValue(itemType, key, null);
                    }
                    else
                    {
                        AppendPropertyKeyValue(itemType, key, doubleValueDouble.ToString(CultureInfo.InvariantCulture));
                    }
                }
            }
        }

        public void AppendPropertyTick(string itemType, string key, string boolValue)
        {
            // Any text bool.TryParse rejects, including null and empty, is traced and written as
            // false, so this field always carries a boolean.
            if (!bool.TryParse(boolValue, out var tickValueBool) || boolValue == null)
            {
                System.Diagnostics.Trace.WriteLine("Invalid TICK content from ConfigAPI: " + key + ", has value:" + boolValue);
                AppendElement(NameConvert.PropertyKeyToField(itemType, key, false), "false");
            }
            else
            {
                // bool.TryParse ignores case, so "True" or "TRUE" is accepted, and lowering it
                // gives the JSON literal true.
                AppendElement(NameConvert.PropertyKeyToField(itemType, key, false), boolValue.ToLowerInvariant());
            }
        }

        internal void AppendPropertyPath(Property property)
        {
            if (property == null)
            {
                throw new ArgumentNullException(nameof(property));
            }

            string itemType = "";
            // Defaults to an all-zero GUID string so the LinkValue constructor, which rejects an
            // empty id, does not throw when only a type is known.
            string id = System.Guid.Empty.ToString();
            var path = false;

            // A non-blank value is parsed as a configuration item path; only when it is blank are
            // the ValueTypeInfos consulted for the target item type.
            if (!string.IsNullOrWhiteSpace(property.Value))
            {
                var configurationItemPath = ConfigurationItemPath.CreatePath(property.Value);
                if (configurationItemPath.IsFolder)
                {
                    // This is a folder path, so we cannot create a link.
                    path = false;
                }
                else
                {
                    // This is a valid item path, so we can create a link.
                    path = true;
                    itemType = configurationItemPath.ItemType;
                    id = configurationItemPath.Id;
                }
            }
            else if (property.ValueTypeInfos != null)
            {
                // The first matching info wins: a PathItemType naming anything but TimeProfile, or
                // a PathAllowAllItemType, which gives the type "any" that LinkValue keeps as is.
                foreach (var valueTypeInfo in property.ValueTypeInfos)
                {
                    if (valueTypeInfo.Name == "PathItemType" && valueTypeInfo.Value != "TimeProfile")
                    {
                        itemType = valueTypeInfo.Value;
                        path = true;
                        break;
                    }

                    if (valueTypeInfo.Name == "PathAllowAllItemType")
                    {
                        itemType = "any";
                        path = true;
                        break;
                    }
                }
            }

            // A link is written as a {type, id} object via AppendElement; otherwise the raw value
            // goes out as a string under the field name, with itemType still "" when the value was
            // a folder path.
            if (path)
            {
                var link = new LinkValue(itemType, id);
                // itemType here is the type of the linked item, so the field name is looked up
                // with that type rather than the type of the item owning the property.
                AppendElement(NameConvert.PropertyKeyToField(itemType, property.Key, false), link.Serialize());
            }
            else
            {
                AppendKeyString(NameConvert.PropertyKeyToField(itemType, property.Key, false), property.Value);
            }
        }

        internal void AppendPropertyPathList(string itemType, Property property)
        {
            if (property == null)
            {
                throw new ArgumentNullException(nameof(property));
            }

            // A separate array-mode builder collects one object per path; with a blank value
            // nothing is added and its ToJson output is what gets appended.
            var elements = new CorpJsonBuilder(true);

            // We expect propertyValue to be in the following format: <type>:<id>;<type>:<id>;<type>:<id>
            if (!string.IsNullOrWhiteSpace(property.Value))
            {
                // Splits on both comma and semicolon; empty segments, e.g. from a trailing
                // separator, are skipped by the check below.
                foreach (var path in property.Value.Split(new[] { ',', ';' }))
                {
                    if (!string.IsNullOrEmpty(path))
                    {
                        var corp = new CorpJsonBuilder(false);

                        var parts = ConfigurationItemPath.CreatePath(path);
                        
                        string resourcePlural;
                        try
                        {
                            // A type the converter cannot map yields the type "Unknown" instead of
                            // failing the whole list.
                            resourcePlural = NameConvert.FolderItemTypeToResourcePlural(parts.ItemType);
                        }
                        catch (ResourceNotFoundException)
                        {
                            resourcePlural = "Unknown";
                        }

                        corp.AppendKeyString("type", resourcePlural);
                        if (!string.IsNullOrEmpty(parts.Id))
                        {
                            // The id is written only when the path has one, and a GUID id is
                            // normalised to lowercase through IdToLower.
                            corp.AppendKeyString("id", (IdToLower(parts.Id)));
                        }

                        elements.AppendElement(corp.ToJson());
                    }
                }
            }

            AppendPropertyKeyValue(itemType, property.Key, elements.ToJson());
        }

        internal void AppendPropertyArray(string itemType, Property property)
        {
            if (property == null)
            {
                throw new ArgumentNullException(nameof(property));
            }

            // Array properties must have a non-null ValueArray, and the element type comes from
            // the first ValueTypeInfo named ArrayValueType; a missing or unrecognised type throws
            // ArgumentException.
            var elements = new CorpJsonBuilder(true);

            if (property.ValueArray == null)
            {
                throw new ArgumentException(FormattableString.Invariant($"Value array is null."), nameof(property));
            }

            var arrayValueType = property.ValueTypeInfos?.FirstOrDefault(vti => vti.Name == "ArrayValueType")?.Value;

            if (arrayValueType == "String")
            {
                foreach (var elem in property.ValueArray)
                {
                    if (elem == null)
                    {
                        throw new ArgumentException(FormattableString.Invariant($"Invalid value for string array. Value: <NULL>"), nameof(property));
                    }
                    elements.AppendElementString(elem);
                }
            }
            else if (arrayValueType == "Int")
            {
                foreach (var elem in property.ValueArray)
                {
                    // Each element must parse as an invariant-culture integer; the first one that
                    // does not aborts the whole property.
                    if (!int.TryParse(elem, NumberStyles.Integer, CultureInfo.InvariantCulture, out var tmpInt))
                    {
                        throw new ArgumentException(FormattableString.Invariant($"Invalid value for int arrary. Value: {elem ?? "<NULL>"}"), nameof(property));
                    }
                    elements.AppendElementInt(tmpInt);
                }
            }
            else if (arrayValueType == "Path")
            {
                foreach (var elem in property.ValueArray)
                {
                    var configurationItemPath = ConfigurationItemPath.CreatePath(elem);
                    // Each element becomes a link object, using the same {type, id} form as
                    // AppendPropertyPath.
                    elements.AppendElement(new LinkValue(configurationItemPath.ItemType, configurationItemPath.Id).Serialize());
                }
            }
            else
            {
                throw new ArgumentException(FormattableString.Invariant($"Not supported value type info name. Value: {arrayValueType ?? "<NULL>"}"), nameof(property));
            }

            AppendPropertyKeyValue(itemType, property.Key, elements.ToJson());
        }

        internal void AppendPropertyDictionary(string itemType, Property property)
        {
            if (property == null)
            {
                throw new ArgumentNullException(nameof(property));
            }

            var elements = new CorpJsonBuilder(true);

            if (property.ValueArray == null)
            {
                throw new ArgumentException(FormattableString.Invariant($"Value array is null."), nameof(property));
            }

            var arrayValueType = property.ValueTypeInfos?.FirstOrDefault(vti => vti.Name == "ArrayValueType")?.Value;

            if (arrayValueType == "String")
            {
                foreach (var elem in property.ValueArray)
                {
                    if (elem == null)
                    {
                        throw new ArgumentException(FormattableString.Invariant($"Invalid value for string array. Value: <NULL>"), nameof(property));
                    }

                    // Each element must split on ';' into exactly two parts, e.g. "name;value";
                    // "a;b;c" or a string without ';' throws.
                    var keyValue = elem.Split(new[] { ';' });
                    if (keyValue.Length != 2)
                    {
                        throw new ArgumentException(FormattableString.Invariant($"Invalid value for string array. Value must be in format like 'key;value'"), nameof(property));
                    }

                    var dict = new CorpJsonBuilder(false);
                    dict.AppendKeyString("key", FastJsonEscape(keyValue[0]));
                    dict.AppendKeyString("value", FastJsonEscape(keyValue[1]));
                    elements.AppendElement(dict.ToJson());
                }
            }
            else if (arrayValueType == "Int")
            {
                foreach (var elem in property.ValueArray)
                {
                    var keyValue = elem?.Split(new[] { ';' });
                    if (keyValue == null || keyValue.Length != 2)
                    {
                        throw new ArgumentException(FormattableString.Invariant($"Invalid value for string array. Value must be in format like 'key;value'"), nameof(property));
                    }

                    // Only the value part is checked as an integer; the key part is not.
                    if (!int.TryParse(keyValue[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out var tmpInt))
                    {
                        throw new ArgumentException(FormattableString.Invariant($"Invalid value for int arrary. Value: {elem ?? "<NULL>"}"), nameof(property));
                    }

                    var dict = new CorpJsonBuilder(false);
                    dict.AppendKeyString("key", FastJsonEscape(keyValue[0]));
                    // The value is written through AppendKeyValue, not as an escaped string, and
                    // is the original text that passed the integer check.
                    dict.AppendKeyValue("value", keyValue[1]);
                    elements.AppendElement(dict.ToJson());
                }
            }
            else
            {
                throw new ArgumentException(FormattableString.Invariant($"Not supported value type info name. Value: {arrayValueType ?? "<NULL>"}"), nameof(property));
            }

            AppendPropertyKeyValue(itemType, property.Key, elements.ToJson());
        }

        internal void AppendProperty(string itemType, Property property, string methodId)
        {
            if (property == null)
            {
                throw new ArgumentNullException(nameof(property));
            }

            // Special case here.  We want to make sure that Id's are always in lower case
            if (property.Key == "Id")
            {
                // A key of exactly "Id" has its value lowercased, which requires a non-null Value;
                // other keys keep their case.
                AppendPropertyKeyString(itemType, property.Key, property.Value.ToLowerInvariant(), methodId);
            }
            else
            {
                AppendPropertyKeyString(itemType, property.Key, property.Value, methodId);
            }
        }

        internal void AppendPropertyDirect(string fieldName, Property property)
        {
            if (property == null)
            {
                throw new ArgumentNullException(nameof(property));
            }

            // Special case here.  We want to make sure that Id's are always in lower case
            if (property.Key == "Id")
            {
                // Same Id lowercasing as AppendProperty, but the caller supplies the final field
                // name, so no name conversion takes place.
                AppendPropertyKeyStringDirect(fieldName, property.Value.ToLowerInvariant());
            }
            else
            {
                AppendPropertyKeyStringDirect(fieldName, property.Value);
            }
        }

        internal void AppendPropertyKeyString(string itemType, string key, string value, string methodId = null)
        {
            // Find out if it is a text simulating an array e.g. "[1, 2, 3]". It will simplify later analysis protected against this is a failure 
            // that it cannot be recovered so therefore this analysis is done here and every key/value pair is converted.
            value = JsonUtilities.CheckConvertPath(value);

            // CheckConvertPath runs before escaping, so the escaping applies to its result; this
            // overload of PropertyKeyToField also takes the methodId.
            AppendKeyString(NameConvert.PropertyKeyToField(itemType, key, methodId), FastJsonEscape(value));
        }

        internal void AppendPropertyKeyStringDirect(string fieldName, string value)
        {
            // Find out if it is a text simulating an array e.g. "[1, 2, 3]". It will simplify later analysis protected against this is a failure 
            // that it cannot be recovered so therefore this analysis is done here and every key/value pair is converted.
            value = JsonUtilities.CheckConvertPath(value);

            // Same as AppendPropertyKeyString, except that fieldName is used as it is, with no
            // name conversion.
            AppendKeyString(fieldName, FastJsonEscape(value));
        }

        internal void AppendOptionKeyString(string key, string value)
        {
            // If value is an array e.g. "[1, 2, 3]" then no conversion will take place
            AppendKeyString(key, FastJsonEscape(value));
        }

        /// <summary>
        /// Converts id's (guids) to lower case standard.
        /// </summary>
        /// <param name="id">Id to be converted.</param>
        /// <returns>If guid it will return standard guid string otherwise it will return input id.</returns>
        public static string IdToLower(string id /*guid*/)
        {
            // Only a parseable GUID is re-formatted, and Guid.ToString gives lowercase hyphenated
            // form, e.g. "{ABCDEF01-2345-6789-ABCD-EF0123456789}" becomes
            // "abcdef01-2345-6789-abcd-ef0123456789"; any other id comes back with its case
            // unchanged.
            if (!string.IsNullOrEmpty(id) && System.Guid.TryParse(id, out var guid))
            {
                return guid.ToString();
            }
            return id;
        }
    }
}
