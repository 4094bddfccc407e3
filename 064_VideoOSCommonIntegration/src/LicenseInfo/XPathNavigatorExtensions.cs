using System;
using System.Globalization;
using System.Xml.XPath;

namespace VideoOS.Common.Integration.LicenseInfo
{
    /// <summary>
    /// Xml convenient methods as extension to class <see cref="XPathNavigator"/>.
    /// </summary>
    public static class XPathNavigatorExtensions
    {
        /// <summary>
        /// Gets the XmlNavigator attribute value as a string or empty string, if not attribute value chosen.
        /// </summary>
        /// <param name="navigator">The navigator.</param>
        /// <param name="attributeName">Name of the xml attribute</param>
        /// <returns>Attribute value whether the specified navigator has value for an attribute or empty string
        /// if there's no such attribute.</returns>
        /// <exception cref="System.ArgumentNullException">navigator</exception>
        public static string GetAttributeValueAsString(this XPathNavigator navigator, string attributeName)
        {
            if (navigator == null)
                throw new ArgumentNullException("navigator");
            // Returns an empty string when the attribute is absent. A null attributeName is not
            // checked here.
            return navigator.GetAttribute(attributeName, string.Empty);
        }

        /// <summary>
        /// Gets the XmlNavigator attribute value as a boolean value.
        /// </summary>
        /// <param name="navigator">The navigator.</param>
        /// <param name="attributeName">Name of the xml attribute</param>
        /// <returns>Attribute value of type boolean.</returns>
        /// <exception cref="System.ArgumentNullException">navigator</exception>
        /// <exception cref="System.FormatException"/>
        public static bool GetAttributeValueAsBoolean(this XPathNavigator navigator, string attributeName)
        {
            if (navigator == null)
                throw new ArgumentNullException("navigator");
            // Accepts only "True" or "False", in any case. An absent attribute gives an empty
            // string, which throws FormatException.
            return Convert.ToBoolean(navigator.GetAttribute(attributeName, string.Empty), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Gets the XmlNavigator attribute value as a short integer value.
        /// </summary>
        /// <param name="navigator">The navigator.</param>
        /// <param name="attributeName">Name of the xml attribute</param>
        /// <returns>Short integer attribute value.</returns>
        /// <exception cref="System.ArgumentNullException">navigator</exception>
        /// <exception cref="System.FormatException"/>
        public static short GetAttributeValueAsInt16(this XPathNavigator navigator, string attributeName)
        {
            if (navigator == null)
                throw new ArgumentNullException("navigator");
            // An absent attribute, or a value outside -32768 to 32767, throws an exception instead
            // of returning zero.
            return Convert.ToInt16(navigator.GetAttribute(attributeName, string.Empty), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Gets the XmlNavigator attribute value as an integer value or zero, if no value chosen.
        /// </summary>
        /// <param name="navigator">The navigator.</param>
        /// <param name="attributeName">Name of the xml attribute</param>
        /// <returns>Integer attribute value whether
        /// the specified navigator has value for an attribute or zero
        /// if there's no such attribute.</returns>
        /// <exception cref="System.ArgumentNullException">navigator</exception>
        /// <exception cref="System.FormatException"/>
        public static int GetAttributeValueAsInt32(this XPathNavigator navigator, string attributeName)
        {
            if (navigator == null)
                throw new ArgumentNullException("navigator");
            var intValue = navigator.GetAttribute(attributeName, string.Empty);
            // Unlike the Int16 reader, an absent or empty attribute returns 0. A value that is
            // present but malformed still throws FormatException, and one that is too large throws
            // OverflowException.
            if (string.IsNullOrEmpty(intValue))
                return 0;
            return Convert.ToInt32(intValue, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Gets the XmlNavigator attribute value as a universal datetime value.
        /// </summary>
        /// <param name="navigator">The navigator.</param>
        /// <param name="attributeName">Name of the xml attribute</param>
        /// <returns>Attribute value parsed in the round-trip format.</returns>
        /// <exception cref="System.ArgumentNullException">navigator</exception>
        /// <exception cref="System.FormatException"/>
        public static DateTime GetAttributeValueAsDateTime(this XPathNavigator navigator, string attributeName)
        {
            if (navigator == null)
                throw new ArgumentNullException("navigator");
            // The "o" round-trip format must match exactly. A value with no offset is taken as
            // UTC, and a value with an offset is converted to UTC, so the result's Kind is always
            // Utc. An absent attribute throws FormatException.
            var date = DateTime.ParseExact(navigator.GetAttribute(attributeName, string.Empty), "o",
                    CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
            return date;
        }
    }
}
