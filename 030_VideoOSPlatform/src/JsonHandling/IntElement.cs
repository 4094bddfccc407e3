using System;
using System.Diagnostics;

namespace VideoOS.Platform.JsonHandling
{
    /// <summary>
    /// Create an Int element. "int" is a reserved C# keyword so this is called IntElement
    /// </summary>
    [DebuggerDisplay("{Key}={Value}")]
    public class IntElement : IElement
    {
        /// <summary>
        /// Key is passed to the builder as it stands; nothing here escapes it or rejects null.
        /// </summary>
        public  string Key { get; set; }
        public string Value { get; set; }

        public TokenType TokenType { get; set; }

        public IntElement(string key, string value)
        {
            Key = key;
            // Value is kept as text and never parsed, so any digits the caller gives are written
            // without range checks.
            Value = value;
            TokenType = TokenType.Int;
        }

        /// <summary>
        /// Find the element that has a certain key - used when children is an element
        /// </summary>
        /// <param name="key">key</param>
        /// <returns>element</returns>
        public IElement Element(string key)
        {
            // An int element has no children, so a lookup by key always returns null.
            return null;
        }

        /// <summary>
        /// Convert this int element to Json
        /// </summary>
        /// <param name="jsonBuilder">string builder</param>
        public void ToJson(JsonBuilder jsonBuilder)
        {
            if (jsonBuilder == null)
            {
                throw new ArgumentNullException("jsonBuilder");
            }

            jsonBuilder.AppendElement(Key, Value);
        }
    }
}
