using System;
using System.Xml;

namespace VideoOS.Common.Integration.MediaDatabase.PrivateConfigXmlExtensions
{
    /// <summary>
    /// A collection of helper extension methods for working with <see cref="XmlElement"/>.
    /// </summary>
    public static class XmlExtensions
    {
        /// <summary>
        /// Gets the child element with the specified name from the XML element.
        /// </summary>
        /// <param name="xmlElement">The parent XML element.</param>
        /// <param name="childElementName">The name of the child element.</param>
        /// <returns>Element with the specified name. Throws an exception if the child element does not exist.</returns>
        public static XmlElement GetChildElement(this XmlElement xmlElement, string childElementName)
        {
            if (xmlElement == null)
            {
                throw new ArgumentNullException(nameof(xmlElement));
            }

            if (childElementName == null)
            {
                throw new ArgumentNullException(nameof(childElementName));
            }

            // The indexer returns only the first direct child with that name; deeper descendants
            // are not searched.
            var result = xmlElement[childElementName];
            if (result == null)
            {
                // Throws the configuration exception rather than returning null, so callers can
                // chain lookups without null checks.
                throw new InvalidConfigurationXmlException(FormattableString.Invariant($"Element '{childElementName}' does not exist as a child element of '{xmlElement.Name}'."));
            }

            return result;
        }
    }
}
