using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Xml;
using System.Runtime.CompilerServices;

namespace VideoOS.Common.Integration.Extensions.XmlDocumentExtensions
{
    /// <summary>
    ///     Provides extensions methods for the <see cref="XmlDocument"/> class.
    /// </summary>
    public static class XmlDocumentExtensionsCore
    {
        /// <summary>
        /// All numeric parsers use the invariant culture and NumberStyles.Integer. Leading and
        /// trailing whitespace and a sign are allowed, while thousands separators and decimals are
        /// refused.
        /// </summary>
        private static readonly TryParseMethod<ushort> UShortParser = (string str, out ushort result) =>
            ushort.TryParse(str, NumberStyles.Integer, CultureInfo.InvariantCulture, out result);

        private static readonly TryParseMethod<int> IntParser = (string str, out int result) =>
            int.TryParse(str, NumberStyles.Integer, CultureInfo.InvariantCulture, out result);

        /// <summary>
        /// A leading minus sign on an unsigned type fails the parse rather than wrapping. For
        /// example, "-1" is rejected.
        /// </summary>
        private static readonly TryParseMethod<uint> UIntParser = (string str, out uint result) =>
           uint.TryParse(str, NumberStyles.Integer, CultureInfo.InvariantCulture, out result);

        private static readonly TryParseMethod<ulong> ULongParser = (string str, out ulong result) =>
           ulong.TryParse(str, NumberStyles.Integer, CultureInfo.InvariantCulture, out result);

        /// <summary>
        /// bool.TryParse accepts only "True" or "False" in any case, with surrounding whitespace.
        /// It rejects "1" and "0".
        /// </summary>
        private static readonly TryParseMethod<bool> BoolParser = bool.TryParse;

        /// <summary>
        /// Strings always parse and are passed through as they are, empty text included.
        /// </summary>
        private static readonly TryParseMethod<string> StringParser = (string str, out string result) =>
        {
            result = str;
            return true;
        };

        /// <summary>
        /// Reads a boolean attribute from the specified xml element.
        /// </summary>
        /// <param name="xmlElement">The xml element.</param>
        /// <param name="attributeName">Name of the attribute.</param>
        /// <returns>The attribute value.</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "We validate the arguments in ReadAttributeValue.")]
        public static bool ReadAttributeAsBoolean(this XmlElement xmlElement, string attributeName)
        {
            // A missing attribute or one that does not parse throws XmlException. There is no
            // default value.
            return ReadAttributeValue(xmlElement, attributeName, BoolParser);
        }

        /// <summary>
        /// Reads the string attribute from the specified xml element.
        /// </summary>
        /// <param name="xmlElement">The XML element.</param>
        /// <param name="attributeName">Name of the attribute.</param>
        /// <returns>The attribute value.</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "We validate the arguments in ReadAttributeValue.")]
        public static string ReadAttributeAsString(this XmlElement xmlElement, string attributeName)
        {
            // An attribute that is present but empty is returned as an empty string rather than
            // treated as missing.
            return ReadAttributeValue(xmlElement, attributeName, StringParser);
        }

        /// <summary>
        /// Reads the int attribute from the specified xml element.
        /// </summary>
        /// <param name="xmlElement">The XML element.</param>
        /// <param name="attributeName">Name of the attribute.</param>
        /// <returns>The attribute value</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "We validate the arguments in ReadAttributeValue.")]
        public static int ReadAttributeAsInt32(this XmlElement xmlElement, string attributeName)
        {
            return ReadAttributeValue(xmlElement, attributeName, IntParser);
        }

        /// <summary>
        /// Reads the int attribute from the specified xml element
        /// </summary>
        /// <param name="xmlElement">The XML element.</param>
        /// <param name="attributeName">Name of the attribute.</param>
        /// <param name="min">The min value.</param>
        /// <param name="max">The max value.</param>
        /// <returns>The attribute value</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "We validate the arguments in ReadAttributeValue.")]
        public static int ReadAttributeAsInt32(this XmlElement xmlElement, string attributeName, int min, int max)
        {
            // Both bounds are inclusive. Values below min or above max throw XmlException after a
            // successful parse.
            return ReadAttributeValueWithRangeCheck(xmlElement, attributeName, IntParser, min, max);
        }

        /// <summary>
        /// Reads the value of the supplied child element, converting it to a UInt64.
        /// </summary>
        /// <param name="xmlElement">The XML element.</param>
        /// <param name="childElementName">Name of the child element.</param>
        /// <returns>The child element value.</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "We validate the arguments in ReadChildElementValue.")]
        public static ulong ReadChildElementValueAsUInt64(this XmlElement xmlElement, string childElementName)
        {
            // An empty or whitespace child element fails the parse and throws.
            return ReadChildElementValue(xmlElement, childElementName, ULongParser);
        }

        /// <summary>
        /// Reads the value of the supplied child element, converting it to a UInt64, and verifying that the
        /// value falls within the specified range.
        /// </summary>
        /// <param name="xmlElement">The XML element.</param>
        /// <param name="childElementName">Name of the child element.</param>
        /// <param name="min">Minimum value accepted.</param>
        /// <param name="max">Maximum value accepted.</param>
        /// <returns>The chil element's value.</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "We validate the arguments in ReadChildElementValue.")]
        public static ulong ReadChildElementValueAsUInt64(this XmlElement xmlElement, string childElementName, ulong min, ulong max)
        {
            // The range is inclusive at both ends. For example, min 0 and max 10 accept 0 and 10.
            return ReadChildElementValueWithRangeCheck(xmlElement, childElementName, ULongParser, min, max);
        }

        /// <summary>
        /// Reads the value of the supplied child element, converting it to an Int32.
        /// </summary>
        /// <param name="xmlElement">The XML element.</param>
        /// <param name="childElementName">Name of the child element.</param>
        /// <returns>The child element value.</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "We validate the arguments in ReadChildElementValue.")]
        public static int ReadChildElementValueAsInt32(this XmlElement xmlElement, string childElementName)
        {
            return ReadChildElementValue(xmlElement, childElementName, IntParser);
        }

        /// <summary>
        /// Reads the value of the supplied child element, converting it to an Int32, and verifying that the
        /// value falls within the specified range.
        /// </summary>
        /// <param name="xmlElement">The XML element.</param>
        /// <param name="childElementName">Name of the child element.</param>
        /// <param name="min">Minimum value accepted.</param>
        /// <param name="max">Maximum value accepted.</param>
        /// <returns>The child element's value.</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "We validate the arguments in ReadChildElementValue.")]
        public static int ReadChildElementValueAsInt32(this XmlElement xmlElement, string childElementName, int min, int max)
        {
            return ReadChildElementValueWithRangeCheck(xmlElement, childElementName, IntParser, min, max);
        }

        /// <summary>
        /// Reads the value of the supplied child element, converting it to a UInt16.
        /// </summary>
        /// <param name="xmlElement">The XML element.</param>
        /// <param name="childElementName">Name of the child element.</param>
        /// <returns>The child element value.</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "We validate the arguments in ReadChildElementValue.")]
        public static ushort ReadChildElementValueAsUInt16(this XmlElement xmlElement, string childElementName)
        {
            return ReadChildElementValue(xmlElement, childElementName, UShortParser);
        }

        /// <summary>
        /// Reads the value of the supplied child element, converting it to a UInt32.
        /// </summary>
        /// <param name="xmlElement">The XML element.</param>
        /// <param name="childElementName">Name of the child element.</param>
        /// <returns>The child element value.</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "We validate the arguments in ReadChildElementValue.")]
        public static uint ReadChildElementValueAsUInt32(this XmlElement xmlElement, string childElementName)
        {
            return ReadChildElementValue(xmlElement, childElementName, UIntParser);
        }

        /// <summary>
        /// Reads the value of the supplied child element, converting it to a UInt32, and verifying that the
        /// value falls within the specified range.
        /// </summary>
        /// <param name="xmlElement">The XML element.</param>
        /// <param name="childElementName">Name of the child element.</param>
        /// <param name="min">Minimum value accepted.</param>
        /// <param name="max">Maximum value accepted.</param>
        /// <returns>The chil element's value.</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "We validate the arguments in ReadChildElementValue.")]
        public static uint ReadChildElementValueAsUInt32(this XmlElement xmlElement, string childElementName, uint min, uint max)
        {
            return ReadChildElementValueWithRangeCheck(xmlElement, childElementName, UIntParser, min, max);
        }

        /// <summary>
        /// Reads the value of the supplied child element, converting it to a UInt16, and verifying that the
        /// value falls within the specified range.
        /// </summary>
        /// <param name="xmlElement">The XML element.</param>
        /// <param name="childElementName">Name of the child element.</param>
        /// <param name="min">Minimum value accepted.</param>
        /// <param name="max">Maximum value accepted.</param>
        /// <returns>The chil element's value.</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "We validate the arguments in ReadChildElementValue.")]
        public static ushort ReadChildElementValueAsUInt16(this XmlElement xmlElement, string childElementName, ushort min, ushort max)
        {
            return ReadChildElementValueWithRangeCheck(xmlElement, childElementName, UShortParser, min, max);
        }

        /// <summary>
        /// Reads the value of the supplied child element, converting it to a bool.
        /// </summary>
        /// <param name="xmlElement">The XML element.</param>
        /// <param name="childElementName">Name of the child element.</param>
        /// <returns>The child element value.</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "We validate the arguments in ReadChildElementValue.")]
        public static bool ReadChildElementValueAsBoolean(this XmlElement xmlElement, string childElementName)
        {
            return ReadChildElementValue(xmlElement, childElementName, BoolParser);
        }

        /// <summary>
        /// Reads the value of the supplied child element, converting it to a string.
        /// </summary>
        /// <param name="xmlElement">The XML element.</param>
        /// <param name="childElementName">Name of the child element.</param>
        /// <returns>The child element value.</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "We validate the arguments in ReadChildElementValue.")]
        public static string ReadChildElementValueAsString(this XmlElement xmlElement, string childElementName)
        {
            // InnerText joins all descendant text, so nested markup inside the child element is
            // flattened into the returned string.
            return ReadChildElementValue(xmlElement, childElementName, StringParser);
        }

        /// <summary>
        /// Reads the value of the supplied child element as a value of the enum T (its name, in any case).
        /// </summary>
        public static T ReadChildElementValueAsEnum<T>(this XmlElement xmlElement, string childElementName) where T : struct, Enum
        {
            return ReadChildElementValue(xmlElement, childElementName, (string str, out T result) => Enum.TryParse(str, true, out result));
        }

        /// <summary>
        /// Shared core for the attribute readers. Null arguments throw ArgumentNullException, while
        /// missing or unparsable data throws XmlException.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Refactoring is not possible, safely.")]
        private static T ReadAttributeValue<T>(XmlElement xmlElement, string attributeName, TryParseMethod<T> parser)
        {
            if (xmlElement == null)
            {
                throw new ArgumentNullException(nameof(xmlElement));
            }

            if (attributeName == null)
            {
                throw new ArgumentNullException(nameof(attributeName));
            }

            // The presence check comes first, so a missing attribute gets its own message,
            // separate from an invalid value.
            if (!xmlElement.HasAttribute(attributeName))
            {
                throw new XmlException(FormattableString.Invariant($"The attribute '{attributeName}' is missing."));
            }

            // The lookup uses the plain attribute name, so namespace-qualified attributes match
            // only by their qualified name.
            var value = xmlElement.Attributes[attributeName].Value;

            // The out variable holds any parsed T, not only integers.
            if (!parser(value, out var intValue))
            {
                throw new XmlException(FormattableString.Invariant($"The attribute '{attributeName}' on element '{xmlElement.Name}' has an invalid value."));
            }

            return intValue;
        }

        /// <summary>
        /// The type is parsed first and the range is checked afterwards, so a value that does not
        /// parse is reported as invalid rather than out of range.
        /// </summary>
        private static T ReadAttributeValueWithRangeCheck<T>(XmlElement xmlElement, string attributeName, TryParseMethod<T> parser, T min, T max) where T : System.IComparable<T>
        {
            var value = ReadAttributeValue(xmlElement, attributeName, parser);

            // CompareTo is used for an inclusive range check. If min is greater than max, every
            // value is refused.
            if (value.CompareTo(min) < 0 || value.CompareTo(max) > 0)
            {
                throw new XmlException(FormattableString.Invariant($"The value of attribute '{attributeName}' under '{xmlElement.Name}' is out of range."));
            }

            return value;
        }

        /// <summary>
        /// Shared core for the child element readers.
        /// </summary>
        private static T ReadChildElementValue<T>(XmlElement xmlElement, string childElementName, TryParseMethod<T> parser)
        {
            if (xmlElement == null)
            {
                throw new ArgumentNullException(nameof(xmlElement));
            }

            if (childElementName == null)
            {
                throw new ArgumentNullException(nameof(childElementName));
            }

            // The indexer returns the first direct child with this name. Later duplicates are
            // ignored.
            var childElement = xmlElement[childElementName];

            if (childElement == null)
            {
                throw new XmlException(FormattableString.Invariant($"Element '{childElementName}' does not exist as a child element of '{xmlElement.Name}'."));
            }

            // Parsing fails on text that overflows the target type. For example, "70000" as UInt16
            // throws XmlException.
            if (!parser(childElement.InnerText, out var value))
            {
                throw new XmlException(FormattableString.Invariant($"The value of element '{childElementName}' under '{xmlElement.Name}' is invalid."));
            }

            return value;
        }

        /// <summary>
        /// Only value types are allowed here. The attribute variant has no such constraint.
        /// </summary>
        private static T ReadChildElementValueWithRangeCheck<T>(XmlElement xmlElement, string childElementName, TryParseMethod<T> parser, T min, T max) where T : struct, IComparable<T>
        {
            var value = ReadChildElementValue(xmlElement, childElementName, parser);

            if (value.CompareTo(min) < 0 || value.CompareTo(max) > 0)
            {
                throw new XmlException(FormattableString.Invariant($"The value of element '{childElementName}' under '{xmlElement.Name}' is out of range."));
            }

            return value;
        }

        /// <summary>
        /// The shape matches the framework TryParse methods, so bool.TryParse can be assigned
        /// directly.
        /// </summary>
        private delegate bool TryParseMethod<T>(string str, out T result);
    }
}
