using System;
using System.Diagnostics;

namespace VideoOS.Platform.JsonHandling
{
    [DebuggerDisplay("{Key}=\"{Value}\"")]
    public class StringElement : IElement
    {
        public StringElement(string key, string value)
        {
            Key = key;
            // Value holds the text without quotes and with escapes resolved.
            Value = value;
            TokenType = TokenType.String;
        }

        public string Key { get; set; }

        public string Value { get; set; }

        public TokenType TokenType { get; set; }

        public IElement Element(string key)
        {
            // A string is a leaf element, so a lookup by key always returns null.
            return null;
        }

        public void ToJson(JsonBuilder jsonBuilder)
        {
            if (jsonBuilder == null)
                throw new ArgumentNullException(nameof(jsonBuilder));

            jsonBuilder.AppendKeyStringEscaped(Key, Value);
        }
    }
}
