using VideoOS.Common.Integration.Extensions.XmlDocumentExtensions;

using XmlNavigator = System.Xml.XPath.XPathNavigator;
using XmlElement = System.Xml.XmlElement;
using XmlException = System.Xml.XmlException;
using VideoOS.Recorder;
using System;

namespace VideoOS.Recorder.PrivateConfigXmlExtensions
{
    /// <summary>
    /// Extension methods for XPathNavigator.
    /// </summary>
    public static class XPathNavigatorExtension
    {
    /// <summary>
    /// Gets the specified attribute from the navigator.
    /// </summary>
    /// <param name="navigator">The navigator.</param>
    /// <param name="localName">Name of the local.</param>
    /// <returns>The specified attribute value from the navigator.</returns>
    /// <exception cref="System.ArgumentNullException"><paramref name="navigator"/> was <see langword="null"/>.</exception>
    public static string GetAttribute(this XmlNavigator navigator, string localName)
    {
        if (navigator == null)
        {
            throw new ArgumentNullException(nameof(navigator));
        }

        // Passes an empty namespace URI, so only an attribute with no namespace matches the local
        // name.
        return navigator.GetAttribute(localName, string.Empty);
    }
}

/// <summary>
/// Extension methods for XmlDocument.
/// </summary>
public static class XmlExtensions
{
    /// <summary>
    /// Gets the child element.
    /// </summary>
    /// <param name="xmlElement">The xml element.</param>
    /// <param name="childElementName">Name of the child element.</param>
    /// <returns>A child element or throws an exception.</returns>
    /// <exception cref="VideoOS.Recorder.RecorderConfigurationInvalidException">Throws an exception if the element does not exist.</exception>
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

        // The indexer returns the first child element with this name, so with duplicates the later
        // ones are ignored.
        var element = xmlElement[childElementName];
        // A missing child is reported as invalid configuration rather than returning null, so
        // callers can chain lookups without null checks.
        if (element == null)
        {
            throw new RecorderConfigurationInvalidException(System.FormattableString.Invariant($"Element '{childElementName}' does not exist as a child element of '{xmlElement.Name}'."));
        }

        return element;
    }

    /// <summary>
    /// Reads the value of an attribute and returns it as a Boolean.
    /// </summary>
    /// <param name="xmlElement">The xml element.</param>
    /// <param name="attributeName">Name of the attribute.</param>
    /// <returns><see langword="true"/> if the value was read; <see langword="false"/> if it was not.</returns>
    /// <exception cref="RecorderConfigurationInvalidException">The message for the inner XmlException.</exception>
    public static bool ReadAttributeAsBoolean(this XmlElement xmlElement, string attributeName)
    {
        // Every reader below delegates to the shared core helper and only changes the exception
        // type, so callers need to catch a single configuration exception.
        return ConvertException(
            () => XmlDocumentExtensionsCore.ReadAttributeAsBoolean(xmlElement, attributeName));
    }

    /// <summary>
    /// Reads the value of an attribute and returns it as a string.
    /// </summary>
    /// <param name="xmlElement">The xml element.</param>
    /// <param name="attributeName">Name of the attribute.</param>
    /// <returns>The value of the attribute as a string.</returns>
    /// <exception cref="RecorderConfigurationInvalidException">The message for the inner XmlException.</exception>
    public static string ReadAttributeAsString(this XmlElement xmlElement, string attributeName)
    {
        return ConvertException(
            () => XmlDocumentExtensionsCore.ReadAttributeAsString(xmlElement, attributeName));
    }

    /// <summary>
    /// Reads the value of an attribute and returns it as an Int32.
    /// </summary>
    /// <param name="xmlElement">The xml element.</param>
    /// <param name="attributeName">Name of the attribute.</param>
    /// <returns>The value of the attribute as a 32-bit signed value.</returns>
    /// <exception cref="RecorderConfigurationInvalidException">The message for the inner XmlException.</exception>
    public static int ReadAttributeAsInt32(this XmlElement xmlElement, string attributeName)
    {
        return ConvertException(
            () => XmlDocumentExtensionsCore.ReadAttributeAsInt32(xmlElement, attributeName));
    }

    /// <summary>
    /// Reads the value of an attribute and returns it as an Int32.
    /// </summary>
    /// <param name="xmlElement">The xml element.</param>
    /// <param name="attributeName">Name of the attribute.</param>
    /// <param name="min">The lower boundary value for the returned value.</param>
    /// <param name="max">The upper boundary value for the returned value.</param>
    /// <returns>The value of the attribute as a 32-bit signed value.</returns>
    /// <exception cref="RecorderConfigurationInvalidException">The message for the inner XmlException.</exception>
    public static int ReadAttributeAsInt32(this XmlElement xmlElement, string attributeName, int min, int max)
    {
        // The range check is done by the core helper; a value outside min..max surfaces here as
        // RecorderConfigurationInvalidException only if that helper reports it as an XmlException.
        return ConvertException(
            () => XmlDocumentExtensionsCore.ReadAttributeAsInt32(xmlElement, attributeName, min, max));
    }

    /// <summary>
    /// Reads the value of an element and returns it as a UInt64.
    /// </summary>
    /// <param name="xmlElement">The xml element.</param>
    /// <param name="childElementName">Name of the element.</param>
    /// <returns>The value of the element as a 64-bit unsigned value.</returns>
    /// <exception cref="RecorderConfigurationInvalidException">The message for the inner XmlException.</exception>
    public static ulong ReadChildElementValueAsUInt64(this XmlElement xmlElement, string childElementName)
    {
        return ConvertException(
            () => XmlDocumentExtensionsCore.ReadChildElementValueAsUInt64(xmlElement, childElementName));
    }

    /// <summary>
    /// Reads the value of an element and returns it as an Int32.
    /// </summary>
    /// <param name="xmlElement">The xml element.</param>
    /// <param name="childElementName">Name of the element.</param>
    /// <returns>The value of the element as a 32-bit signed value.</returns>
    /// <exception cref="RecorderConfigurationInvalidException">The message for the inner XmlException.</exception>
    public static int ReadChildElementValueAsInt32(this XmlElement xmlElement, string childElementName)
    {
        return ConvertException(
            () => XmlDocumentExtensionsCore.ReadChildElementValueAsInt32(xmlElement, childElementName));
    }

    /// <summary>
    /// Reads the value of an element and returns it as an Int32.
    /// </summary>
    /// <param name="xmlElement">The xml element.</param>
    /// <param name="childElementName">Name of the element.</param>
    /// <param name="min">The lower boundary value for the returned value.</param>
    /// <param name="max">The upper boundary value for the returned value.</param>
    /// <returns>The value of the element as a 32-bit signed value.</returns>
    /// <exception cref="RecorderConfigurationInvalidException">The message for the inner XmlException.</exception>
    public static int ReadChildElementValueAsInt32(this XmlElement xmlElement, string childElementName, int min, int max)
    {
        return ConvertException(
            () => XmlDocumentExtensionsCore.ReadChildElementValueAsInt32(xmlElement, childElementName, min, max));
    }

    /// <summary>
    /// Reads the value of an element and returns it as a UInt16.
    /// </summary>
    /// <param name="xmlElement">The xml element.</param>
    /// <param name="childElementName">Name of the element.</param>
    /// <returns>The value of the element as a 16-bit unsigned value.</returns>
    /// <exception cref="RecorderConfigurationInvalidException">The message for the inner XmlException.</exception>
    public static ushort ReadChildElementValueAsUInt16(this XmlElement xmlElement, string childElementName)
    {
        return ConvertException(
            () => XmlDocumentExtensionsCore.ReadChildElementValueAsUInt16(xmlElement, childElementName));
    }

    /// <summary>
    /// Reads the value of an element and returns it as a UInt32.
    /// </summary>
    /// <param name="xmlElement">The xml element.</param>
    /// <param name="childElementName">Name of the element.</param>
    /// <returns>The value of the element as a 32-bit unsigned value.</returns>
    /// <exception cref="RecorderConfigurationInvalidException">The message for the inner XmlException.</exception>
    public static uint ReadChildElementValueAsUInt32(this XmlElement xmlElement, string childElementName)
    {
        return ConvertException(
            () => XmlDocumentExtensionsCore.ReadChildElementValueAsUInt32(xmlElement, childElementName));
    }

    /// <summary>
    /// Reads the value of an element and returns it as an UInt32.
    /// </summary>
    /// <param name="xmlElement">The xml element.</param>
    /// <param name="childElementName">Name of the element.</param>
    /// <param name="min">The lower boundary value for the returned value.</param>
    /// <param name="max">The upper boundary value for the returned value.</param>
    /// <returns>The value of the element as a 32-bit unsigned value.</returns>
    /// <exception cref="RecorderConfigurationInvalidException">The message for the inner XmlException.</exception>
    public static uint ReadChildElementValueAsUInt32(this XmlElement xmlElement, string childElementName, uint min, uint max)
    {
        return ConvertException(
            () => XmlDocumentExtensionsCore.ReadChildElementValueAsUInt32(xmlElement, childElementName, min, max));
    }

    /// <summary>
    /// Reads the value of an element and returns it as an UInt16.
    /// </summary>
    /// <param name="xmlElement">The xml element.</param>
    /// <param name="childElementName">Name of the element.</param>
    /// <param name="min">The lower boundary value for the returned value.</param>
    /// <param name="max">The upper boundary value for the returned value.</param>
    /// <returns>The value of the element as a 16-bit unsigned value.</returns>
    /// <exception cref="RecorderConfigurationInvalidException">The message for the inner XmlException.</exception>
    public static ushort ReadChildElementValueAsUInt16(this XmlElement xmlElement, string childElementName, ushort min, ushort max)
    {
        return ConvertException(
            () => XmlDocumentExtensionsCore.ReadChildElementValueAsUInt16(xmlElement, childElementName, min, max));
    }

    /// <summary>
    /// Reads the value of an element and returns it as a Boolean.
    /// </summary>
    /// <param name="xmlElement">The xml element.</param>
    /// <param name="childElementName">Name of the element.</param>
    /// <returns>The value of the element as a Boolean value.</returns>
    /// <exception cref="RecorderConfigurationInvalidException">The message for the inner XmlException.</exception>
    public static bool ReadChildElementValueAsBoolean(this XmlElement xmlElement, string childElementName)
    {
        return ConvertException(
            () => XmlDocumentExtensionsCore.ReadChildElementValueAsBoolean(xmlElement, childElementName));
    }

    /// <summary>
    /// Reads the value of an element and returns it as a string.
    /// </summary>
    /// <param name="xmlElement">The xml element.</param>
    /// <param name="childElementName">Name of the element.</param>
    /// <returns>The value of the element as a string value.</returns>
    /// <exception cref="RecorderConfigurationInvalidException">The message for the inner XmlException.</exception>
    public static string ReadChildElementValueAsString(this XmlElement xmlElement, string childElementName)
    {
        return ConvertException(
            () => XmlDocumentExtensionsCore.ReadChildElementValueAsString(xmlElement, childElementName));
    }

    /// <summary>
    /// Wraps only XmlException; any other exception type, such as an argument exception, passes
    /// through unchanged.
    /// </summary>
    private static T ConvertException<T>(Func<T> func)
    {
        try
        {
            return func();
        }
        catch (XmlException e)
        {
            // The original exception is kept as the inner exception, and its message is placed
            // after the fixed "configuration is invalid" prefix.
            throw new RecorderConfigurationInvalidException(e.Message, e);
        }
    }
}
}
