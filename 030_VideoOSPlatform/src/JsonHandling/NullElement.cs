using System;
using System.Diagnostics;

namespace VideoOS.Platform.JsonHandling
{
    // null can't be used as a class name as its a keyword.
    /// <summary>
    /// Create a null element
    /// </summary>
    [DebuggerDisplay("{Key}=null")]
    public class NullElement : IElement
    {
        /// <summary>
        /// Key is written as given, and no check is made here that it is not null.
        /// </summary>
        public  string Key { get; set; }
        public TokenType TokenType { get; set; }

        public NullElement(string key)
        {
            Key = key;
            TokenType = TokenType.Null;
        }

        /// <summary>
        /// Find the element that has a certain key - used when children is an element
        /// </summary>
        /// <param name="key">key</param>
        /// <returns>element</returns>
        public IElement Element(string key)
        {
            // A null element has no children, so a lookup by key always returns null.
            return null;
        }

        /// <summary>
        /// convert this json null element to Json
        /// </summary>
        /// <param name="jsonBuilder">string builder</param>
        public void ToJson(JsonBuilder jsonBuilder)
        {
            if (jsonBuilder == null)
            {
                throw new ArgumentNullException("jsonBuilder");
            }

            // The value is passed as null to the builder for both key and value handling, so how a
            // JSON null is written depends on AppendKeyString.
            jsonBuilder.AppendKeyString(Key, null);
        }
    }
}
