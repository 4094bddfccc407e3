#pragma warning disable IDE1006 // Naming rule violation
namespace VideoOS.Recorder.PrivateConfigXmlExtensions
{
    using System;
    using System.Xml;
    using VideoOS.Common.Integration.Extensions.XmlDocumentExtensions;

    /// <summary>
    /// Typed readers for recorder configuration XML. Each wraps the shared core reader so that an
    /// XmlException becomes a RecorderConfigurationInvalidException, giving callers one exception
    /// type for bad configuration.
    /// </summary>
    public static class XmlExtensions
    {
        /// <summary>
        /// Gets a child element by its local name. If the child element does not exist in the xmlElement, then an exception will be throw.
        /// </summary>
        /// <param name="xmlElement">The xml element.</param>
        /// <param name="childElementName">Name of the child element.</param>
        /// <returns></returns>
        /// <exception cref="System.ArgumentNullException">If xmlElement or childElementName was <c>null</c>.</exception>
        /// <exception cref="RecorderConfigurationInvalidException">If the <paramref name="childElementName"/> does not represent a child element in the XML element <paramref name="xmlElement"/>.</exception>
        public static XmlElement GetChildElement(this XmlElement xmlElement, string childElementName)
        {
            // Checked explicitly so a null element gives ArgumentNullException instead of a
            // NullReferenceException from the indexer.
            if (xmlElement == null)
                throw new ArgumentNullException(nameof(xmlElement));

            if (childElementName == null)
                throw new ArgumentNullException(nameof(childElementName));

            // The indexer returns the first child element with this name, so duplicates are not
            // reported here and later ones are ignored.
            var foundChildElement = xmlElement[childElementName];
            // A missing child is a configuration error, not an argument error, because the caller
            // passed valid arguments against bad data.
            if (foundChildElement == null)
                throw new RecorderConfigurationInvalidException(FormattableString.Invariant(
                    $"Element '{childElementName}' does not exist as a child element of '{xmlElement.Name}'."));

            return foundChildElement;
        }

        #region ReadAttributeAs...
        /// <summary>
        /// Gets an element's attribute value as an Boolean.
        /// </summary>
        /// <param name="xmlElement">The xmlElement.</param>
        /// <param name="attributeName">The name of the attribute to read as an Boolean.</param>
        /// <returns>The value of the attribute.</returns>
        /// <exception cref="System.ArgumentNullException"><paramref name="attributeName"/> is <c>null</c>.</exception>
        /// <exception cref="VideoOS.Common.Integration.Extensions.XmlDocumentExtensions.XmlElementMissingException">No element exists with the name given by <paramref name="attributeName"/> in the XML element <paramref name="xmlElement"/>.</exception>
        /// <exception cref="System.FormatException"><paramref name="attributeName"/> does not contain a value that can be parsed as an Boolean.</exception>
        public static Boolean ReadAttributeAsBoolean(this XmlElement xmlElement, string attributeName)
        {
            // Only XmlException is translated; FormatException, OverflowException and
            // ArgumentNullException from the core reader pass through unchanged.
            return ConvertException(() => XmlDocumentExtensionsCore.ReadAttributeAsBoolean(xmlElement, attributeName));
        }

        /// <summary>
        /// Gets an element's attribute value as an String.
        /// </summary>
        /// <param name="xmlElement">The xmlElement.</param>
        /// <param name="attributeName">The name of the attribute to read as an String.</param>
        /// <returns>The value of the attribute.</returns>
        /// <exception cref="System.ArgumentNullException"><paramref name="attributeName"/> is <c>null</c>.</exception>
        /// <exception cref="VideoOS.Common.Integration.Extensions.XmlDocumentExtensions.XmlElementMissingException">No element exists with the name given by <paramref name="attributeName"/> in the XML element <paramref name="xmlElement"/>.</exception>
        public static String ReadAttributeAsString(this XmlElement xmlElement, string attributeName)
        {
            // Only XmlException is converted; other exceptions from the core reader reach the
            // caller as thrown.
            return ConvertException(() => XmlDocumentExtensionsCore.ReadAttributeAsString(xmlElement, attributeName));
        }

        /// <summary>
        /// Gets an element's attribute value as an Int32.
        /// </summary>
        /// <param name="xmlElement">The xmlElement.</param>
        /// <param name="attributeName">The name of the attribute to read as an Int32.</param>
        /// <returns>The value of the attribute.</returns>
        /// <exception cref="System.ArgumentNullException"><paramref name="attributeName"/> is <c>null</c>.</exception>
        /// <exception cref="VideoOS.Common.Integration.Extensions.XmlDocumentExtensions.XmlElementMissingException">No element exists with the name given by <paramref name="attributeName"/> in the XML element <paramref name="xmlElement"/>.</exception>
        /// <exception cref="System.OverflowException"><paramref name="attributeName"/> represents a number less than <see cref="System.Int32.MinValue"/> or greater than <see cref="System.Int32.MaxValue"/>.</exception>
        /// <exception cref="System.FormatException"><paramref name="attributeName"/> does not contain number that can be parsed as an Int32.</exception>
        public static Int32 ReadAttributeAsInt32(this XmlElement xmlElement, string attributeName)
        {
            // FormatException and OverflowException from parsing are not wrapped, so callers that
            // want a configuration error for bad numbers must catch them themselves.
            return ConvertException(() => XmlDocumentExtensionsCore.ReadAttributeAsInt32(xmlElement, attributeName));
        }

        /// <summary>
        /// Gets an element's attribute value as an Int32 restricted to an inclusive interval.
        /// </summary>
        /// <param name="xmlElement">The xmlElement.</param>
        /// <param name="attributeName">The name of the attribute to read.</param>
        /// <param name="min">The inclusive lower bound for the value.</param>
        /// <param name="max">The inclusive upper bound for the value.</param>
        /// <returns>The value of the attribute.</returns>
        /// <exception cref="System.ArgumentNullException"><paramref name="attributeName"/> is <c>null</c>.</exception>
        /// <exception cref="VideoOS.Common.Integration.Extensions.XmlDocumentExtensions.XmlElementMissingException">No element exists with the name given by <paramref name="attributeName"/> in the XML element <paramref name="xmlElement"/>.</exception>
        /// <exception cref="System.OverflowException"><paramref name="attributeName"/> represents a number less than <see cref="System.Int32.MinValue"/> or greater than <see cref="System.Int32.MaxValue"/>.</exception>
        /// <exception cref="System.FormatException"><paramref name="attributeName"/> does not contain number that can be parsed as an Int32.</exception>
        public static Int32 ReadAttributeAsInt32(this XmlElement xmlElement, string attributeName, Int32 min, Int32 max)
        {
            // The bounds are inclusive and checked by the core reader; what it throws for an
            // out-of-range value is wrapped only if it is an XmlException.
            return ConvertException(() => XmlDocumentExtensionsCore.ReadAttributeAsInt32(xmlElement, attributeName, min, max));
        }

        #endregion ReadAttributeAs...

        #region ReadChildElementValueAs...
        /// <summary>
        /// Gets a child element's value as a UInt64.
        /// </summary>
        /// <param name="xmlElement">The xmlElement.</param>
        /// <param name="childElementName">The name of the child element whose value should be read as a UInt64.</param>
        /// <returns>The value of the child element.</returns>
        /// <exception cref="VideoOS.Common.Integration.Extensions.XmlDocumentExtensions.NotOnlyElementException"><paramref name="xmlElement"/> contains more than one element named <paramref name="childElementName"/>.</exception>
        /// <exception cref="System.OverflowException">The value of <paramref name="childElementName"/> represents a number less than <see cref="System.UInt64.MinValue"/> or greater than <see cref="System.UInt64.MaxValue"/>.</exception>
        /// <exception cref="System.FormatException">The value of <paramref name="childElementName"/> does not contain number that can be parsed as an UInt64.</exception>
        /// <exception cref="RecorderConfigurationInvalidException">If the <paramref name="childElementName"/> does not represent a child element in the XML element <paramref name="xmlElement"/>.</exception>
        public static UInt64 ReadChildElementValueAsUInt64(this XmlElement xmlElement, string childElementName)
        {
            // Only XmlException thrown by the core reader is turned into a configuration error;
            // parse failures keep their own types.
            return ConvertException(() => XmlDocumentExtensionsCore.ReadChildElementValueAsUInt64(xmlElement, childElementName));
        }

        /// <summary>
        /// Gets a child element's value as a Int32.
        /// </summary>
        /// <param name="xmlElement">The xmlElement.</param>
        /// <param name="childElementName">The name of the child element whose value should be read as a Int32.</param>
        /// <returns>The value of the child element.</returns>
        /// <exception cref="VideoOS.Common.Integration.Extensions.XmlDocumentExtensions.NotOnlyElementException"><paramref name="xmlElement"/> contains more than one element named <paramref name="childElementName"/>.</exception>
        /// <exception cref="System.OverflowException">The value of <paramref name="childElementName"/> represents a number less than <see cref="System.Int32.MinValue"/> or greater than <see cref="System.Int32.MaxValue"/>.</exception>
        /// <exception cref="System.FormatException">The value of <paramref name="childElementName"/> does not contain number that can be parsed as an Int32.</exception>
        /// <exception cref="RecorderConfigurationInvalidException">If the <paramref name="childElementName"/> does not represent a child element in the XML element <paramref name="xmlElement"/>.</exception>
        public static Int32 ReadChildElementValueAsInt32(this XmlElement xmlElement, string childElementName)
        {
            // As with the other readers, only XmlException becomes
            // RecorderConfigurationInvalidException.
            return ConvertException(() => XmlDocumentExtensionsCore.ReadChildElementValueAsInt32(xmlElement, childElementName));
        }

        /// <summary>
        /// Gets a child element's value as a Int32 restricted to an inclusive interval.
        /// </summary>
        /// <param name="xmlElement">The xmlElement.</param>
        /// <param name="childElementName">The name of the child element whose value should be read.</param>
        /// <param name="min">The inclusive lower bound for the value.</param>
        /// <param name="max">The inclusive upper bound for the value.</param>
        /// <returns>The value of the child element.</returns>
        /// <exception cref="VideoOS.Common.Integration.Extensions.XmlDocumentExtensions.NotOnlyElementException"><paramref name="xmlElement"/> contains more than one element named <paramref name="childElementName"/>.</exception>
        /// <exception cref="System.OverflowException">The value of <paramref name="childElementName"/> represents a number less than <see cref="System.Int32.MinValue"/> or greater than <see cref="System.Int32.MaxValue"/>.</exception>
        /// <exception cref="System.FormatException">The value of <paramref name="childElementName"/> does not contain number that can be parsed as an Int32.</exception>
        /// <exception cref="RecorderConfigurationInvalidException">If the <paramref name="childElementName"/> does not represent a child element in the XML element <paramref name="xmlElement"/>.</exception>
        public static Int32 ReadChildElementValueAsInt32(this XmlElement xmlElement, string childElementName, Int32 min, Int32 max)
        {
            // The min and max bounds are inclusive; range and parse failures are wrapped only when
            // surfaced as XmlException.
            return ConvertException(() => XmlDocumentExtensionsCore.ReadChildElementValueAsInt32(xmlElement, childElementName, min, max));
        }

        /// <summary>
        /// Gets a child element's value as a UInt16.
        /// </summary>
        /// <param name="xmlElement">The xmlElement.</param>
        /// <param name="childElementName">The name of the child element whose value should be read as a UInt16.</param>
        /// <returns>The value of the child element.</returns>
        /// <exception cref="VideoOS.Common.Integration.Extensions.XmlDocumentExtensions.NotOnlyElementException"><paramref name="xmlElement"/> contains more than one element named <paramref name="childElementName"/>.</exception>
        /// <exception cref="System.OverflowException">The value of <paramref name="childElementName"/> represents a number less than <see cref="System.UInt16.MinValue"/> or greater than <see cref="System.UInt16.MaxValue"/>.</exception>
        /// <exception cref="System.FormatException">The value of <paramref name="childElementName"/> does not contain number that can be parsed as an UInt16.</exception>
        /// <exception cref="RecorderConfigurationInvalidException">If the <paramref name="childElementName"/> does not represent a child element in the XML element <paramref name="xmlElement"/>.</exception>
        public static UInt16 ReadChildElementValueAsUInt16(this XmlElement xmlElement, string childElementName)
        {
            // Values outside 0 to 65535 surface as OverflowException unless the core reader
            // reports them as XmlException.
            return ConvertException(() => XmlDocumentExtensionsCore.ReadChildElementValueAsUInt16(xmlElement, childElementName));
        }


        /// <summary>
        /// Gets a child element's value as a UInt32.
        /// </summary>
        /// <param name="xmlElement">The xmlElement.</param>
        /// <param name="childElementName">The name of the child element whose value should be read as a UInt32.</param>
        /// <returns>The value of the child element.</returns>
        /// <exception cref="VideoOS.Common.Integration.Extensions.XmlDocumentExtensions.NotOnlyElementException"><paramref name="xmlElement"/> contains more than one element named <paramref name="childElementName"/>.</exception>
        /// <exception cref="System.OverflowException">The value of <paramref name="childElementName"/> represents a number less than <see cref="System.UInt32.MinValue"/> or greater than <see cref="System.UInt32.MaxValue"/>.</exception>
        /// <exception cref="System.FormatException">The value of <paramref name="childElementName"/> does not contain number that can be parsed as an UInt32.</exception>
        /// <exception cref="RecorderConfigurationInvalidException">If the <paramref name="childElementName"/> does not represent a child element in the XML element <paramref name="xmlElement"/>.</exception>
        public static UInt32 ReadChildElementValueAsUInt32(this XmlElement xmlElement, string childElementName)
        {
            // Only XmlException from the core reader is wrapped; the other documented exceptions
            // pass through.
            return ConvertException(() => XmlDocumentExtensionsCore.ReadChildElementValueAsUInt32(xmlElement, childElementName));
        }
        

        /// <summary>
        /// Gets a child element's value as a UInt32 restricted to an inclusive interval.
        /// </summary>
        /// <param name="xmlElement">The xmlElement.</param>
        /// <param name="childElementName">The name of the child element whose value should be read.</param>
        /// <param name="min">The inclusive lower bound for the value.</param>
        /// <param name="max">The inclusive upper bound for the value.</param>
        /// <returns>The value of the child element.</returns>
        /// <exception cref="VideoOS.Common.Integration.Extensions.XmlDocumentExtensions.NotOnlyElementException"><paramref name="xmlElement"/> contains more than one element named <paramref name="childElementName"/>.</exception>
        /// <exception cref="System.OverflowException">The value of <paramref name="childElementName"/> represents a number less than <see cref="System.UInt32.MinValue"/> or greater than <see cref="System.UInt32.MaxValue"/>.</exception>
        /// <exception cref="System.FormatException">The value of <paramref name="childElementName"/> does not contain number that can be parsed as an UInt32.</exception>
        /// <exception cref="RecorderConfigurationInvalidException">If the <paramref name="childElementName"/> does not represent a child element in the XML element <paramref name="xmlElement"/>.</exception>
        public static UInt32 ReadChildElementValueAsUInt32(this XmlElement xmlElement, string childElementName, UInt32 min, UInt32 max)
        {
            // Inclusive bounds on an unsigned value; a min of zero accepts every non-negative
            // number that fits in UInt32.
            return ConvertException(() => XmlDocumentExtensionsCore.ReadChildElementValueAsUInt32(xmlElement, childElementName, min, max));
        }

        /// <summary>
        /// Gets a child element's value as a UInt16 restricted to an inclusive interval.
        /// </summary>
        /// <param name="xmlElement">The xmlElement.</param>
        /// <param name="childElementName">The name of the child element whose value should be read.</param>
        /// <param name="min">The inclusive lower bound for the value.</param>
        /// <param name="max">The inclusive upper bound for the value.</param>
        /// <returns>The value of the child element.</returns>
        /// <exception cref="VideoOS.Common.Integration.Extensions.XmlDocumentExtensions.NotOnlyElementException"><paramref name="xmlElement"/> contains more than one element named <paramref name="childElementName"/>.</exception>
        /// <exception cref="System.OverflowException">The value of <paramref name="childElementName"/> represents a number less than <see cref="System.UInt16.MinValue"/> or greater than <see cref="System.UInt16.MaxValue"/>.</exception>
        /// <exception cref="System.FormatException">The value of <paramref name="childElementName"/> does not contain number that can be parsed as an UInt16.</exception>
        /// <exception cref="RecorderConfigurationInvalidException">If the <paramref name="childElementName"/> does not represent a child element in the XML element <paramref name="xmlElement"/>.</exception>
        public static UInt16 ReadChildElementValueAsUInt16(this XmlElement xmlElement, string childElementName, UInt16 min, UInt16 max)
        {
            // Inclusive bounds; exceptions other than XmlException are not translated.
            return ConvertException(() => XmlDocumentExtensionsCore.ReadChildElementValueAsUInt16(xmlElement, childElementName, min, max));
        }

        /// <summary>
        /// Gets a child element's value as a Boolean.
        /// </summary>
        /// <param name="xmlElement">The xmlElement.</param>
        /// <param name="childElementName">The name of the child element whose value should be read as a Boolean.</param>
        /// <returns>The value of the child element.</returns>
        /// <exception cref="VideoOS.Common.Integration.Extensions.XmlDocumentExtensions.NotOnlyElementException"><paramref name="xmlElement"/> contains more than one element named <paramref name="childElementName"/>.</exception>
        /// <exception cref="System.FormatException">The value of <paramref name="childElementName"/> does not contain a value that can be parsed as an Boolean.</exception>
        /// <exception cref="RecorderConfigurationInvalidException">If the <paramref name="childElementName"/> does not represent a child element in the XML element <paramref name="xmlElement"/>.</exception>
        public static Boolean ReadChildElementValueAsBoolean(this XmlElement xmlElement, string childElementName)
        {
            // Only XmlException is converted; a FormatException for a non-Boolean value reaches
            // the caller unchanged.
            return ConvertException(()=>XmlDocumentExtensionsCore.ReadChildElementValueAsBoolean(xmlElement, childElementName));
        }

        /// <summary>
        /// Gets a child element's value as a String.
        /// </summary>
        /// <param name="xmlElement">The xmlElement.</param>
        /// <param name="childElementName">The name of the child element whose value should be read as a String.</param>
        /// <returns>The value of the child element.</returns>
        /// <exception cref="VideoOS.Common.Integration.Extensions.XmlDocumentExtensions.NotOnlyElementException"><paramref name="xmlElement"/> contains more than one element named <paramref name="childElementName"/>.</exception>
        /// <exception cref="RecorderConfigurationInvalidException">If the <paramref name="childElementName"/> does not represent a child element in the XML element <paramref name="xmlElement"/>.</exception>
        /// <remarks>This method simply returns the text within the child element, meaning that any whitespace will be preserved.</remarks>
        public static String ReadChildElementValueAsString(this XmlElement xmlElement, string childElementName)
        {
            // Whitespace in the child's text is kept, so callers needing trimmed values must trim
            // themselves.
            return ConvertException(() => XmlDocumentExtensionsCore.ReadChildElementValueAsString(xmlElement, childElementName));
        }

        /// <summary>
        /// Gets a child element's value as an enum.
        /// </summary>
        /// <typeparam name="T">The enum type into which the child elements value should be converted.</typeparam>
        /// <param name="xmlElement">The xmlElement.</param>
        /// <param name="childElementName">The name of the child element whose value should be read as an enum.</param>
        /// <returns>The value of the child element.</returns>
        /// <exception cref="VideoOS.Common.Integration.Extensions.XmlDocumentExtensions.NotOnlyElementException"><paramref name="xmlElement"/> contains more than one element named <paramref name="childElementName"/>.</exception>
        /// <exception cref="System.OverflowException">The value of <paramref name="childElementName"/> represents a number less than <see cref="System.Int64.MinValue"/> or greater than <see cref="System.Int64.MaxValue"/>.</exception>
        /// <exception cref="RecorderConfigurationInvalidException">If the <paramref name="childElementName"/> does not represent a child element in the XML element <paramref name="xmlElement"/>.</exception>
        public static T ReadChildElementValueAsEnum<T>(this XmlElement xmlElement, string childElementName) where T : struct, Enum
        {
            // The struct and Enum constraints limit T to enum types at compile time.
            return ConvertException(() => XmlDocumentExtensionsCore.ReadChildElementValueAsEnum<T>(xmlElement, childElementName));
        }

        /// <summary>
        /// Runs the reader and rethrows only XmlException as RecorderConfigurationInvalidException,
        /// keeping the original as inner exception and its message as the new message. All other
        /// exception types propagate unchanged.
        /// </summary>
        private static T ConvertException<T>(Func<T> func)
        {
            try
            {
                return func.Invoke();
            }
            catch (XmlException ex)
            {
                throw new RecorderConfigurationInvalidException(ex.Message, ex);
            }
        }

        #endregion ReadChildElementValueAs...

    }
}
#pragma warning restore IDE1006 // Naming rule violation
