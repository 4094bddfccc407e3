using System;
using System.Collections.ObjectModel;
using System.Globalization;

namespace VideoOS.Platform.JsonHandling
{
    /// <summary>
    /// Read access to parsed JSON: an object, an array or a single value. Lookups of keys that are not
    /// there, or that hold null, give null.
    /// </summary>
    public class JsonObject
    {
        private readonly IElement _element;

        /// <summary>Parses JSON text; throws <see cref="TokenException"/> when it is not valid JSON.</summary>
        public JsonObject(string json)
            : this(new JsonReader(json).ParseDocument())
        {
        }

        private JsonObject(IElement element)
        {
            _element = element;
        }

        /// <summary>Parses JSON text; throws <see cref="TokenException"/> when it is not valid JSON.</summary>
        public static JsonObject Parse(string json)
        {
            return new JsonObject(json);
        }

        /// <summary>True when this is a JSON array.</summary>
        public bool IsArray
        {
            get { return _element is ArrayElement; }
        }

        /// <summary>True when this is a JSON array with no elements.</summary>
        public bool IsEmptyArray
        {
            get { return _element is ArrayElement array && array.Elements.Count == 0; }
        }

        /// <summary>True when this is a JSON object.</summary>
        public bool IsObject
        {
            get { return _element is ElementList; }
        }

        /// <summary>The value of a single value as text, as <see cref="GetString"/> gives it; null for null.</summary>
        public string Value
        {
            get { return ValueText(_element); }
        }

        /// <summary>True when this is a JSON array whose elements are all objects.</summary>
        public bool IsArrayOfObjects
        {
            get
            {
                ArrayElement array = _element as ArrayElement;
                return array != null && array.Elements.TrueForAll(e => e is ElementList);
            }
        }

        /// <summary>The member of an object with the given key, or null.</summary>
        public JsonObject GetChild(string key)
        {
            return Wrap((_element as ElementList)?.Element(key));
        }

        /// <summary>The element of an array at the index, or null.</summary>
        public JsonObject GetChildAt(int index)
        {
            ArrayElement array = _element as ArrayElement;
            if (array == null || index < 0 || index >= array.Elements.Count)
                return null;
            return Wrap(array.Elements[index]);
        }

        /// <summary>The elements of an array, or the members of an object.</summary>
        public Collection<JsonObject> GetChildren()
        {
            Collection<JsonObject> children = new Collection<JsonObject>();
            var elements = (_element as ArrayElement)?.Elements ?? (_element as ElementList)?.Elements;
            if (elements != null)
            {
                foreach (IElement element in elements)
                {
                    children.Add(new JsonObject(element));
                }
            }
            return children;
        }

        /// <summary>The keys of the members of an object.</summary>
        public Collection<string> GetPropertyNames()
        {
            Collection<string> names = new Collection<string>();
            ElementList elementList = _element as ElementList;
            if (elementList != null)
            {
                foreach (IElement element in elementList.Elements)
                {
                    names.Add(element.Key);
                }
            }
            return names;
        }

        /// <summary>
        /// The value of a member as text: a string without quotes, a number or true/false as written, an object
        /// or array as JSON; null when missing or null.
        /// </summary>
        public string GetString(string key)
        {
            return ValueText((_element as ElementList)?.Element(key));
        }

        /// <summary>The text of a date member (to be parsed by the caller), or null.</summary>
        public string GetDateTime(string key)
        {
            return GetString(key);
        }

        /// <summary>The text of a time member (to be parsed by the caller), or null.</summary>
        public string GetTime(string key)
        {
            return GetString(key);
        }

        /// <summary>
        /// The kind of value of a member: "String", "Boolean", "Integer", "double", "Array" or "Object";
        /// null when missing or null.
        /// </summary>
        public string GetType(string key)
        {
            switch ((_element as ElementList)?.Element(key))
            {
                case StringElement _: return "String";
                case BooleanElement _: return "Boolean";
                case IntElement _: return "Integer";
                case DoubleElement _: return "double";
                case ArrayElement _: return "Array";
                case ElementList _: return "Object";
                default: return null;
            }
        }

        /// <summary>The value of a number member, or 0 when missing or not a number.</summary>
        public double GetDouble(string key)
        {
            string text = GetString(key);
            return text != null && double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out double value) ? value : 0;
        }

        /// <summary>The value of a true/false member, or null when missing or not a boolean.</summary>
        public bool? GetBool(string key)
        {
            IElement element = (_element as ElementList)?.Element(key);
            if (element is BooleanElement booleanElement)
                return booleanElement.Value;
            if (element is StringElement stringElement && bool.TryParse(stringElement.Value, out bool value))
                return value;
            return null;
        }

        /// <summary>The value of an integer member, or null when missing or not an integer.</summary>
        public int? GetInteger(string key)
        {
            string text = GetString(key);
            if (text != null && int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out int value))
                return value;
            return null;
        }

        /// <summary>The value of an unsigned integer member, or 0 when missing.</summary>
        public ulong GetUlong(string key)
        {
            string text = GetString(key);
            return text == null ? 0 : ulong.Parse(text, NumberStyles.Integer, CultureInfo.InvariantCulture);
        }

        /// <summary>The JSON text of this value, strings quoted.</summary>
        public string ToJson()
        {
            if (_element is StringElement)
            {
                return "\"" + JsonUtilities.JsonEscape(Value) + "\"";
            }
            return ValueText(_element) ?? "null";
        }

        /// <summary>The JSON text of this value.</summary>
        public override string ToString()
        {
            return ValueText(_element) ?? "null";
        }

        private static JsonObject Wrap(IElement element)
        {
            return element == null || element is NullElement ? null : new JsonObject(element);
        }

        private static string ValueText(IElement element)
        {
            switch (element)
            {
                case null:
                case NullElement _:
                    return null;
                case StringElement s:
                    return s.Value;
                case IntElement i:
                    return i.Value;
                case DoubleElement d:
                    return d.Value;
                case BooleanElement b:
                    return b.Value ? "true" : "false";
                case ElementList list:
                    return list.ToJson();
                case ArrayElement array:
                    JsonBuilder builder = new JsonBuilder(true);
                    foreach (IElement item in array.Elements)
                    {
                        item.ToJson(builder);
                    }
                    return builder.ToJson();
                default:
                    return null;
            }
        }
    }
}
