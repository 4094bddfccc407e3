using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Platform.JsonHandling
{
    /// <summary>
    /// Contains the key and value string of a bool element.
    /// </summary>
    [DebuggerDisplay("{Key}={Value}")]
    public class BooleanElement : IElement
    {
        /// <summary>
        /// Create a BooleanElement that also will be part of the Json later on.
        /// </summary>
        /// <param name="key">The tag holding this Boolean in the Json format.</param>
        /// <param name="value">The value.</param>
        public BooleanElement(string key, bool value)
        {
            Key = key;
            Value = value;
            TokenType = JsonHandling.TokenType.Boolean;
        }

        /// <summary>
        /// The Key of the element, i.e. when exported to Json what will be the tag holding this BooleanElement.
        /// </summary>
        public string Key { get; set; }

        /// <summary>
        /// The value of the Boolean element when converting to a Json structure.
        /// </summary>
        public bool Value { get; set; }

        /// <summary>
        /// Return a IElement with the given key if thus element is an ArrayElement and inside this ArrayElement another
        /// IElement (or several) with the given key exists. Consider this a simple Linq operation specified for ArrayElement. 
        /// </summary>
        /// <param name="key">The key to filter the inner IElements on.</param>
        /// <returns>The IElement with the specified key or Null.</returns>
        public IElement Element(string key)
        {
            // A boolean is a leaf element, so this always returns null.
            return null;
        }

        /// <summary>
        /// The token type.
        /// </summary>
        public TokenType TokenType { get; set; }

        /// <summary>
        /// Append this element to the JsonBuilder.
        /// If no <paramref name="jsonBuilder"/> passed, a ArgumentNullException.
        /// </summary>
        /// <param name="jsonBuilder">The jsonBuilder to do the job.</param>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "Need to be lower")]
        public void ToJson(JsonBuilder jsonBuilder)
        {
            if (jsonBuilder == null)
                throw new ArgumentNullException(nameof(jsonBuilder));

            // bool.ToString() gives "True" or "False", but JSON literals must be lowercase "true"
            // or "false".
            jsonBuilder.AppendElement(Key, Value.ToString().ToLowerInvariant());
        }
    }
}
