/*
 * Adds an XPathNavigator extension that reads an attribute by local name alone.
 */
using System;
using System.Xml.XPath;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Convenience methods for reading XML documents
    /// </summary>
    public static class XPathNavigatorExtension
    {
        public static string GetAttribute(this XPathNavigator navigator, string localName)
        {
            if (navigator == null)
            {
                throw new ArgumentNullException("navigator");
            }

            // The empty namespace URI matches only attributes without a namespace; a missing
            // attribute yields an empty string.
            return navigator.GetAttribute(localName, string.Empty);
        }
    }
}
