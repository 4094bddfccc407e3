using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace VideoOS.Platform.JsonHandling
{
    /// <summary>
    /// A JSON array; its elements have no keys.
    /// </summary>
    [DebuggerDisplay("{Key}=[{Elements.Count}]")]
    public class ArrayElement : IElement
    {
        public ArrayElement(string key)
        {
            Key = key;
            TokenType = TokenType.ArrayStart;
        }

        public string Key { get; set; }

        public TokenType TokenType { get; set; }

        public List<IElement> Elements { get; } = new List<IElement>();

        /// <summary>
        /// The first element, inside an object of this array, that has the given key; null when none has.
        /// </summary>
        public IElement Element(string key)
        {
            foreach (IElement element in Elements)
            {
                IElement found = element?.Element(key);
                if (found != null)
                    return found;
            }
            return null;
        }

        public void ToJson(JsonBuilder jsonBuilder)
        {
            if (jsonBuilder == null)
                throw new ArgumentNullException(nameof(jsonBuilder));

            JsonBuilder inner = new JsonBuilder(true);
            foreach (IElement element in Elements)
            {
                element.ToJson(inner);
            }
            jsonBuilder.AppendElement(Key, inner.ToJson());
        }
    }
}
