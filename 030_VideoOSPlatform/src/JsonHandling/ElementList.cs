using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace VideoOS.Platform.JsonHandling
{
    /// <summary>
    /// A JSON object: its members in the order read.
    /// </summary>
    [DebuggerDisplay("{Key}={{{Elements.Count}}}")]
    public class ElementList : IElement
    {
        public ElementList(string key)
        {
            Key = key;
            TokenType = TokenType.ElementStart;
        }

        public string Key { get; set; }

        public TokenType TokenType { get; set; }

        public List<IElement> Elements { get; } = new List<IElement>();

        /// <summary>The member with the given key (ordinal comparison), or null.</summary>
        public IElement Element(string key)
        {
            foreach (IElement element in Elements)
            {
                if (string.Equals(element.Key, key, StringComparison.Ordinal))
                    return element;
            }
            return null;
        }

        /// <summary>The text of a string member, or null when there is no string member of that key.</summary>
        public string GetStringElementValue(string key)
        {
            return (Element(key) as StringElement)?.Value;
        }

        public void ToJson(JsonBuilder jsonBuilder)
        {
            if (jsonBuilder == null)
                throw new ArgumentNullException(nameof(jsonBuilder));

            JsonBuilder inner = new JsonBuilder(false);
            foreach (IElement element in Elements)
            {
                element.ToJson(inner);
            }
            jsonBuilder.AppendElement(Key, inner.ToJson());
        }

        /// <summary>The object as JSON text.</summary>
        public string ToJson()
        {
            JsonBuilder inner = new JsonBuilder(false);
            foreach (IElement element in Elements)
            {
                element.ToJson(inner);
            }
            return inner.ToJson();
        }
    }
}
