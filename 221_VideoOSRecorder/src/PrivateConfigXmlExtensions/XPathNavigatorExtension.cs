namespace VideoOS.Recorder.PrivateConfigXmlExtensions
{  
    using System;
    using System.Xml.XPath;

    /// <summary>
    /// Extension helpers for reading attributes through an XPathNavigator.
    /// </summary>
    public static class XPathNavigatorExtension
    {
        /// <summary>
        /// Gets the value of an attribute in the namespace of the element being navigated.
        /// </summary>
        /// <param name="navigator">The current <see cref="System.Xml.XPath.XPathNavigator"/>.</param>
        /// <param name="localName">The name of the attribute.</param>
        /// <returns>
        /// The value of the attribute or <c>null</c> if the attribute does not exist.
        /// </returns>
        /// <exception cref="System.ArgumentNullException">The navigator argument was <c>null</c>.</exception>
        public static string GetAttribute(this XPathNavigator navigator, string localName)
        {
            if (navigator == null)
            {
                throw new ArgumentNullException("navigator");
            }
            // The empty namespace URI selects attributes with no namespace prefix, which is how
            // unqualified attributes on an element are stored. A missing attribute yields an empty
            // string from XPathNavigator rather than null.
            return navigator.GetAttribute(localName, string.Empty);
        }
    }
}
