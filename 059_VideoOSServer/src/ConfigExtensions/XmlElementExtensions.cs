using System;
using System.Xml;

namespace VideoOS.Server.ConfigExtensions
{
    /// <summary>
    /// Various extension methods for the <see cref="XmlElement"/> class.
    /// </summary>
    internal static class XmlElementExtensions
    {
        /// <summary>
        /// Reads the specified attribute as an int.
        /// </summary>
        public static bool ReadAttributeAsInt32(this XmlElement element, string attributeName, out int value)
        {
            if (element == null)
                throw new ArgumentNullException("element");

            if (attributeName == null)
                throw new ArgumentNullException("attributeName");

            // The value is 0 whenever the method returns false: when the attribute is missing, and
            // also because TryParse writes 0 on failure.
            value = 0;

            if (!element.HasAttribute(attributeName))
                return false;

            // The current culture is used. Whitespace around the number is allowed, while a value
            // outside the Int32 range, empty, or non-numeric returns false.
            return Int32.TryParse(element.Attributes[attributeName].Value, out value);
        }
    }
}
