/*
 * Extension methods on XmlElement for reading configuration, all failures reported as
 * FailoverServerConfigurationInvalidException so callers deal with one exception type for a bad
 * file. GetChildElement does its own lookup and check. The typed readers pass their work to
 * XmlDocumentExtensionsCore and go through ConvertException, which rewraps XmlException.
 */
using System;
using System.Xml;

using VideoOS.Common.Integration.Extensions.XmlDocumentExtensions;

namespace VideoOS.Failover.Service.PrivateConfigXmlExtensions
{
    public static class XmlExtensions
    {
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

            // The string indexer returns the first child element whose name matches exactly,
            // including case, or null when there is none; the null case is turned into a
            // configuration exception below.
            XmlElement childElement = xmlElement[childElementName];

            if (childElement == null)
            {
                // Invariant formatting keeps the message text the same whatever the current
                // culture is.
                throw new FailoverServerConfigurationInvalidException(FormattableString.Invariant($"Element '{childElementName}' does not exist as a child element of '{xmlElement.Name}'."));
            }

            return childElement;
        }

        public static int ReadAttributeAsInt32(this XmlElement xmlElement, string attributeName, int min, int max)
        {
            return ConvertException(() => XmlDocumentExtensionsCore.ReadAttributeAsInt32(xmlElement, attributeName, min, max));
        }

        public static string ReadChildElementValueAsString(this XmlElement xmlElement, string childElementName)
        {
            return ConvertException(() => XmlDocumentExtensionsCore.ReadChildElementValueAsString(xmlElement, childElementName));
        }

        public static int ReadChildElementValueAsInt32(this XmlElement xmlElement, string childElementName)
        {
            return ConvertException(() => XmlDocumentExtensionsCore.ReadChildElementValueAsInt32(xmlElement, childElementName));
        }

        public static bool ReadChildElementValueAsBoolean(this XmlElement xmlElement, string childElementName)
        {
            return ConvertException(() => XmlDocumentExtensionsCore.ReadChildElementValueAsBoolean(xmlElement, childElementName));
        }

        /// <summary>
        /// Only XmlException is translated, and the original is kept as the inner exception; any
        /// other exception thrown by func passes through unchanged.
        /// </summary>
        private static T ConvertException<T>(Func<T> func)
        {
            try
            {
                return func();
            }
            catch (XmlException e)
            {
                throw new FailoverServerConfigurationInvalidException(e.Message, e);
            }
        }
    }
}
