using System;
using System.Diagnostics;

namespace VideoOS.Platform.JsonHandling
{
    /// <summary>
    /// Contains the key and value string of a Double element.
    /// </summary>
    [DebuggerDisplay("{Key}={Value}")]
    public class DoubleElement : IElement
    {
        /// <summary>
        /// Create a DoubleElement that also will be part of the Json later on.
        /// </summary>
        /// <param name="key">The tag holding this Double in the Json format.</param>
        /// <param name="value">The value.</param>
        public DoubleElement(string key, string value)
        {
            Key = key;
            Value = value;
            // The value is kept as text and passed on unchanged, so the caller decides its numeric
            // format.
            TokenType = JsonHandling.TokenType.Double;
        }

        /// <summary>
        /// The Key of the element, i.e. when exported to Json what will be the tag holding this DoubleElement.
        /// </summary>
        public string Key { get; set; }

        /// <summary>
        /// The value of the Double element when converting to a Json structure.
        /// </summary>
        public string Value { get; set; }

        /// <summary>
        /// Return a IElement with the given key if thus element is an ArrayElement and inside this ArrayElement another
        /// IElement (or several) with the given key exists. Consider this a simple Linq operation specified for ArrayElement. 
        /// </summary>
        /// <param name="key">The key to filter the inner IElements on.</param>
        /// <returns>The IElement with the specified key or Null.</returns>
        public IElement Element(string key)
        {
            // A double is a leaf element and has no children, so this always returns null.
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
        public void ToJson(JsonBuilder jsonBuilder)
        {
            if (jsonBuilder == null)
                throw new ArgumentNullException(nameof(jsonBuilder));

            // Value is appended as given; no parsing or validation takes place.
            jsonBuilder.AppendElement(Key, Value);
        }
    }
}
