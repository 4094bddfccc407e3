using System;
using System.Text;

namespace VideoOS.Platform.JsonHandling
{
    /// <summary>
    /// Writes one JSON object ({ "key": value, ... }) or, when made with array true, one JSON array
    /// ([ value, ... ]). Values given as "value" are written as they are (raw JSON); values given as
    /// "string" are quoted. A null key writes the value alone, as an array element.
    /// </summary>
    public class JsonBuilder
    {
        private readonly StringBuilder _sb = new StringBuilder();
        private readonly bool _array;
        private bool _first = true;

        /// <summary>Makes a builder for one JSON object.</summary>
        public JsonBuilder()
            : this(false)
        {
        }

        public JsonBuilder(bool array)
        {
            _array = array;
        }

        /// <summary>Appends a raw value under a key (or alone, when key is null); a null value is written as null.</summary>
        public void AppendElement(string key, string value)
        {
            StartElement(key);
            _sb.Append(value ?? "null");
        }

        /// <summary>Appends a raw value as an array element.</summary>
        public void AppendElement(string value)
        {
            AppendElement(null, value);
        }

        /// <summary>Appends a raw value under a key; a null value is written as null.</summary>
        public void AppendKeyValue(string key, string value)
        {
            AppendElement(key, value);
        }

        /// <summary>Appends a quoted string under a key. The caller escapes it; a null value is written as null.</summary>
        public void AppendKeyString(string key, string value)
        {
            StartElement(key);
            if (value == null)
            {
                _sb.Append("null");
            }
            else
            {
                _sb.Append('"').Append(value).Append('"');
            }
        }

        /// <summary>Appends a quoted string as an array element. The caller escapes it.</summary>
        public void AppendString(string value)
        {
            AppendKeyString(null, value);
        }

        /// <summary>Appends a string as an array element, escaping it first.</summary>
        public void AppendElementString(string value)
        {
            AppendKeyStringEscaped(null, value);
        }

        /// <summary>Appends a number as an array element.</summary>
        public void AppendElementInt(int value)
        {
            AppendElement(null, value.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        /// <summary>Appends a string under a key, escaping it first; a null value is written as null.</summary>
        public void AppendKeyStringEscaped(string key, string value)
        {
            AppendKeyString(key, value == null ? null : JsonUtilities.JsonEscape(value));
        }

        /// <summary>Appends raw text, with no separator.</summary>
        public void Append(string text)
        {
            _sb.Append(text);
        }

        /// <summary>Appends a raw character, with no separator.</summary>
        public void Append(char character)
        {
            _sb.Append(character);
        }

        /// <summary>Empties the builder so that it is written again from the start.</summary>
        public void Clear()
        {
            _sb.Clear();
            _first = true;
        }

        /// <summary>The JSON written so far, closed.</summary>
        public string ToJson()
        {
            return (_array ? "[" : "{") + _sb + (_array ? "]" : "}");
        }

        public override string ToString()
        {
            return ToJson();
        }

        private void StartElement(string key)
        {
            if (!_first)
            {
                _sb.Append(',');
            }
            _first = false;
            if (key != null)
            {
                _sb.Append('"').Append(key).Append("\":");
            }
        }
    }
}
