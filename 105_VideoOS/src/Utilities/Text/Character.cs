using System.Linq;
using System.Xml;

namespace VideoOS.Utilities
{
    /// <summary>
    /// Character helpers for names and descriptions that are stored in XML.
    /// </summary>
    public static class Character
    {
        /// <summary>
        /// Returns <paramref name="text"/> without the characters that XML 1.0 does not allow; null stays null.
        /// </summary>
        public static string RemoveInvalidXmlChars(this string text)
        {
            if (text == null)
            {
                return null;
            }

            return new string(text.Where(XmlConvert.IsXmlChar).ToArray());
        }
    }
}
