/*
 * Parses a client version XML string into a ClientVersion that wraps a SmartClientVersion and a
 * SmartClientUpgrade. GetSmartClientVersion creates the empty objects first, and the Read methods
 * then fill them in place. Each Read method is entered while the reader is on its own start tag.
 * The method's loop steps past that tag with Read, because the tag's name matches none of its
 * child names, and it handles child elements by name until a non-element node appears. It then
 * consumes the end tag. Placeholder values in the XML are replaced with values taken from the
 * server version or from the OEM update URL.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

using VideoOS.Common.Integration;
using VideoOS.WebService.Common.ServerCommandService;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// SmartClientUpgrade.
    /// </summary>
    class SmartClientUpgrade
    {
        /// <summary>
        /// This list is created in GetSmartClientVersion and filled by ReadVersionAttributes in
        /// document order.
        /// </summary>
        internal List<ForceUpgrade> VersionList;
    }

    /// <summary>
    /// ClientVersion.
    /// </summary>
    class ClientVersion
    {
        /// <summary>Gets the smart client version.</summary>
        public SmartClientVersion SmartClientVersion { get; private set; }

        /// <summary>Gets the smart client upgrade.</summary>
        /// <value>The smart client upgrade.</value>
        public SmartClientUpgrade SmartClientUpgrade { get; private set; }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="ClientVersion"/> class.
        /// </summary>
        /// <param name="smartClientVersion">The smart client version.</param>
        public ClientVersion(SmartClientVersion smartClientVersion, SmartClientUpgrade smartClientUpgrade)
        {
            // The instances kept here are the same ones the parser fills in afterwards, so
            // building the ClientVersion before parsing still yields the parsed values.
            SmartClientVersion = smartClientVersion;
            SmartClientUpgrade = smartClientUpgrade;
        }
    }

    /// <summary>
    /// ForceUpgrade.
    /// </summary>
    class ForceUpgrade
    {
        /// <summary>Gets or sets the type.</summary>
        public ForceType Type { get; set; }

        /// <summary>Gets or sets the version.</summary>
        public SCVersion Version { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ForceUpgrade"/> class.
        /// </summary>
        /// <param name="type">The type.</param>
        public ForceUpgrade(string type)
        {
            // The match ignores case. Any other string leaves Type at the default value of
            // ForceType, although ReadUpgrade only ever passes these two names.
            if (StringComparer.OrdinalIgnoreCase.Equals("forcebeloworat", type))
            {
                Type = ForceType.Below;
            }
            else if (StringComparer.OrdinalIgnoreCase.Equals("forcespecific", type))
            {
                Type = ForceType.Specific;
            }
        }
    }

    /// <summary>
    /// ClientVersionConfig.
    /// </summary>
    static class ClientVersionConfig
    {
        /// <summary>
        /// Gets the smart client version.
        /// </summary>
        /// <param name="clientVersionXml">The client version XML.</param>
        /// <param name="oemResources">The oem resources.</param>
        /// <returns>ClientVersion.</returns>
        public static ClientVersion GetSmartClientVersion(string clientVersionXml, IOemResources oemResources)
        {
            // This check happens before parsing, so a null argument throws even when the XML holds
            // no URL placeholders.
            if (oemResources == null)
                throw new ArgumentNullException("oemResources");

            // The lists and UpgradeInfo are created up front so the readers can assign into them.
            // Sections that are missing from the XML leave the defaults in place.
            SmartClientUpgrade smartClientUpgrade = new SmartClientUpgrade();
            smartClientUpgrade.VersionList = new List<ForceUpgrade>();
            SmartClientVersion smartClientVersion = new SmartClientVersion();
            smartClientVersion.UpgradeInfo = new UpgradeInfo();
            ClientVersion clientVersion = new ClientVersion(smartClientVersion, smartClientUpgrade);

            ReadClientVersionXml(clientVersionXml, smartClientVersion, smartClientUpgrade, oemResources);

            return clientVersion;
        }

        /// <summary>
        /// Reads the XML.
        /// </summary>
        /// <param name="clientVersionXml">The client version XML.</param>
        /// <param name="smartClientVersion">The smartclient version.</param>
        /// <param name="oemResources">The oem resources.</param>
        static void ReadClientVersionXml(string clientVersionXml, SmartClientVersion smartClientVersion, SmartClientUpgrade smartClientUpgrade, IOemResources oemResources)
        {
            // Whitespace is ignored, which matters because every loop below stops at the first
            // node that is not an element. If whitespace were kept, indentation would end each
            // loop early.
            XmlReaderSettings xmlReaderSettings = new XmlReaderSettings { ConformanceLevel = ConformanceLevel.Auto, IgnoreComments = true, IgnoreWhitespace = true };
            using (StringReader stringReader = new StringReader(clientVersionXml))
            {
                using (XmlReader reader = XmlReader.Create(stringReader, xmlReaderSettings))
                {
                    // The reader lands on the first node. An XML declaration, if present, is
                    // stepped over so that the loop starts on the root element.
                    reader.Read();
                    if (reader.NodeType == XmlNodeType.XmlDeclaration)
                    {
                        reader.Read();
                    }
                    while (reader.NodeType == XmlNodeType.Element)
                    {
                        string elementName = reader.Name;
                        if (!string.IsNullOrEmpty(elementName))
                        {
                            if (StringComparer.OrdinalIgnoreCase.Equals("smartclient", elementName))
                            {
                                ReadSmartClientElement(reader, smartClientVersion, oemResources);
                            }
                            else if (StringComparer.OrdinalIgnoreCase.Equals("upgrade", elementName))
                            {
                                ReadUpgrade(reader, smartClientUpgrade);
                            }
                            else
                                reader.Read();
                        }
                        else
                            reader.Read();
                    }
                    // This consumes the root end tag. ReadEndElement throws XmlException if the
                    // reader is not on an end tag.
                    reader.ReadEndElement();
                }
            }
        }

        /// <summary>
        /// Reads the SmartClientElement (with version and upgradeinfo).
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="smartClientVersion">The smart client version.</param>
        /// <param name="oemResources">The oem resources.</param>
        private static void ReadSmartClientElement(XmlReader reader, SmartClientVersion smartClientVersion, IOemResources oemResources)
        {
            while (reader.NodeType == XmlNodeType.Element)
            {
                string elementName = reader.Name;
                if (!string.IsNullOrEmpty(elementName))
                {
                    if (StringComparer.OrdinalIgnoreCase.Equals("version", elementName))
                    {
                        // The version element is read only through its attributes, and
                        // ReadVersionsAttributes then moves past the whole element.
                        ReadVersionsAttributes(reader, smartClientVersion);
                    }
                    else if (StringComparer.OrdinalIgnoreCase.Equals("upgradeinfo", elementName))
                    {
                        ReadUpgradeInfo(reader, smartClientVersion, oemResources);
                    }
                    else
                        reader.Read();
                }
                else
                    reader.Read();
            }
            reader.ReadEndElement();
        }

        /// <summary>
        /// Reads the version attributes, substituting values derived from the server version where requested.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="smartClientVersion">The smartclient version.</param>
        private static void ReadVersionsAttributes(XmlReader reader, SmartClientVersion smartClientVersion)
        {
            // The server version is read once per version element. It supplies the values used
            // when an attribute holds a placeholder or is not a number.
            var serverVersion = GeminiApplicationCore.ServerVersion();

            if (reader.HasAttributes)
            {
                // Each attribute is checked on its own and unknown attributes are ignored, so the
                // order of attributes does not matter.
                while (reader.MoveToNextAttribute())
                {
                    string attribute = reader.Name;
                    if (attribute != null)
                    {
                        // MAJOR 
                        if (StringComparer.OrdinalIgnoreCase.Equals("major", attribute))
                        {
                            int value;
                            // A value that is not an integer, such as a placeholder, falls back to
                            // the server's major version.
                            if (int.TryParse(reader.Value, out value))
                            {
                                smartClientVersion.Major = value;
                            }
                            else
                            {
                                smartClientVersion.Major = serverVersion.Major;
                            }
                        }

                        // MINOR
                        if (StringComparer.OrdinalIgnoreCase.Equals("minor", attribute))
                        {
                            int value;
                            if (int.TryParse(reader.Value, out value))
                            {
                                smartClientVersion.Minor = value;
                            }
                            else
                            {
                                // If the server is Gemini or later, set the client's internal minor version number to be the same as the server's minor version number
                                if (serverVersion.Major >= 12)
                                {
                                    smartClientVersion.Minor = serverVersion.Minor;
                                }
                                // If the server is Bonn - set the client's internal minor version number to be smaller than the server's minor version number
                                // so that Migration APIs work correctly.
                                else
                                {
                                    // For example, a server at 11.3 gives a client minor version
                                    // of 2.
                                    smartClientVersion.Minor = serverVersion.Minor - 1;
                                }
                            }
                        }

                        // REVISION
                        if (StringComparer.OrdinalIgnoreCase.Equals("revision", attribute))
                        {
                            if (!StringComparer.OrdinalIgnoreCase.Equals("[SubstRevisionLetterVersion]", reader.Value))
                            {
                                smartClientVersion.Revision = reader.Value;
                            }
                            else
                            {
                                // The server revision number is turned into a lowercase letter.
                                // Revision 1 gives character 97, which is "a", and revision 3
                                // gives "c".
                                smartClientVersion.Revision = Convert.ToChar(serverVersion.Revision + 96).ToString();
                            }
                        }

                        // BETA
                        if (StringComparer.OrdinalIgnoreCase.Equals("beta", attribute))
                        {
                            int value;
                            // A beta value that is not an integer is ignored, and Beta keeps its
                            // default.
                            if (int.TryParse(reader.Value, out value))
                            {
                                smartClientVersion.Beta = value;
                            }
                        }

                        // FORCE UPGRADE
                        if (StringComparer.OrdinalIgnoreCase.Equals("forceupgrade", attribute))
                        {
                            bool value;
                            // A value that does not parse leaves ForceUpgrade at its default. The
                            // 1.0 override below runs only after a successful parse.
                            if (bool.TryParse(reader.Value, out value))
                            {
                                smartClientVersion.ForceUpgrade = value;
                                // Force upgrade is not supported for version 1.0.
                                if (serverVersion.Major == 1 && serverVersion.Minor == 0)
                                {
                                    smartClientVersion.ForceUpgrade = false;
                                }
                            }
                        }

                        // DISPLAY NAME
                        if (StringComparer.OrdinalIgnoreCase.Equals("displayname", attribute))
                        {
                            if (!StringComparer.OrdinalIgnoreCase.Equals("[SubstVersion]", reader.Value))
                            {
                                smartClientVersion.DisplayName = reader.Value;
                            }
                            else if (serverVersion.Major >= 12)
                            {
                                // For example, server 12.2 with revision 1 gives "12.2a".
                                // Invariant formatting keeps the text the same under any culture.
                                smartClientVersion.DisplayName = FormattableString.Invariant($"{serverVersion.Major}.{serverVersion.Minor}{Convert.ToChar(serverVersion.Revision + 96)}");
                            }
                            else
                            {
                                // For example, server 11.3 with revision 2 gives "11.2b", which
                                // matches the lowered minor version set above.
                                smartClientVersion.DisplayName = FormattableString.Invariant($"{serverVersion.Major}.{serverVersion.Minor - 1}{Convert.ToChar(serverVersion.Revision + 96)}");
                            }
                        }
                    }
                }
            }
            // The reader is still on the last attribute here. Read moves it to the next node after
            // the element's start tag.
            reader.Read();
        }

        /// <summary>
        /// Reads the upgrade info.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="smartClientVersion">The smartclient version.</param>
        /// <param name="oemResources">The oem resources.</param>
        private static void ReadUpgradeInfo(XmlReader reader, SmartClientVersion smartClientVersion, IOemResources oemResources)
        {
            while (reader.NodeType == XmlNodeType.Element)
            {
                string elementName = reader.Name;
                if (!string.IsNullOrEmpty(elementName))
                {
                    if (StringComparer.OrdinalIgnoreCase.Equals("url", elementName))
                    {
                        ReadUrlElement(reader, smartClientVersion, oemResources);
                    }
                    else if (StringComparer.OrdinalIgnoreCase.Equals("message", elementName))
                    {
                        // StringFromXml consumes the whole message element, leaving the reader on
                        // the next sibling.
                        string message = StringFromXml(reader);
                        smartClientVersion.UpgradeInfo.Message = message;
                    }
                    else
                        reader.Read();
                }
                else
                    reader.Read();
            }
            reader.ReadEndElement();
        }

        /// <summary>
        /// Reads the url elements.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="smartClientVersion">The smartclient version.</param>
        /// <param name="oemResources">The oem resources.</param>
        private static void ReadUrlElement(XmlReader reader, SmartClientVersion smartClientVersion, IOemResources oemResources)
        {
            while (reader.NodeType == XmlNodeType.Element)
            {
                string elementName = reader.Name;
                if (!string.IsNullOrEmpty(elementName))
                {
                    if (StringComparer.OrdinalIgnoreCase.Equals("hostname", elementName))
                    {
                        string hostname = StringFromXml(reader);
                        Uri resultUri;
                        // The hostname is replaced only when the text is the placeholder and the
                        // OEM update URL parses as absolute. Otherwise the text is stored as it
                        // is, placeholder included.
                        if (StringComparer.OrdinalIgnoreCase.Equals("[SubstUrlHostName]", hostname) &&
                            Uri.TryCreate(oemResources.App.AddRemoveProgramUpdateUrl, UriKind.Absolute, out resultUri))
                        {
                            hostname = resultUri.Host;
                        }
                        smartClientVersion.UpgradeInfo.Hostname = hostname;
                    }
                    else if (StringComparer.OrdinalIgnoreCase.Equals("port", elementName))
                    {
                        string stringPort = StringFromXml(reader);
                        Uri resultUri;
                        if (StringComparer.OrdinalIgnoreCase.Equals("[SubstUrlPort]", stringPort) &&
                            Uri.TryCreate(oemResources.App.AddRemoveProgramUpdateUrl, UriKind.Absolute, out resultUri))
                        {
                            stringPort = FormattableString.Invariant($"{resultUri.Port}");
                        }
                        int port;
                        // A port that is still not numeric, such as an unresolved placeholder,
                        // leaves Port unchanged.
                        if (int.TryParse(stringPort, out port))
                        {
                            smartClientVersion.UpgradeInfo.Port = port;
                        }
                    }
                    else if (StringComparer.OrdinalIgnoreCase.Equals("path", elementName))
                    {
                        string path = StringFromXml(reader);
                        Uri resultUri;
                        if (StringComparer.OrdinalIgnoreCase.Equals("[SubstUrlPath]", path) &&
                            Uri.TryCreate(oemResources.App.AddRemoveProgramUpdateUrl, UriKind.Absolute, out resultUri))
                        {
                            // LocalPath is the unescaped path part of the URL, without query or
                            // fragment.
                            path = resultUri.LocalPath;
                        }
                        smartClientVersion.UpgradeInfo.Path = path;
                    }
                    else
                        reader.Read();
                }
                else
                    reader.Read();
            }
            reader.ReadEndElement();
        }

        /// <summary>
        /// Reads the SmartClient upgrade elements
        /// </summary>
        /// <param name="reader">The smartclient version.</param>
        private static void ReadUpgrade(XmlReader reader, SmartClientUpgrade smartClientUpgrade)
        {
            // Both recognised element names go to the same method, which derives the force type
            // from the element name.
            while (reader.NodeType == XmlNodeType.Element)
            {
                string elementName = reader.Name;
                if (!string.IsNullOrEmpty(elementName))
                {
                    if (StringComparer.OrdinalIgnoreCase.Equals("forcebeloworat", elementName))
                    {
                        ReadVersionAttributes(elementName, reader, smartClientUpgrade);
                    }
                    else if (StringComparer.OrdinalIgnoreCase.Equals("forcespecific", elementName))
                    {
                        ReadVersionAttributes(elementName, reader, smartClientUpgrade);
                    }
                    else
                        reader.Read();
                }
                else
                    reader.Read();
            }
            reader.ReadEndElement();
        }

        /// <summary>
        /// Reads the smartClient  upgrade Versions attributes.
        /// </summary>
        /// <param name="elementName">Name of the element.</param>
        /// <param name="reader">The reader.</param>
        /// <param name="smartClientUpgrade">The smart client upgrade.</param>
        private static void ReadVersionAttributes(string elementName, XmlReader reader, SmartClientUpgrade smartClientUpgrade)
        {
            // The element name decides the force type. Version starts empty and gets only the
            // attributes that are present and parse.
            ForceUpgrade forceUpgrade = new ForceUpgrade(elementName);
            forceUpgrade.Version = new SCVersion();

            if (reader.HasAttributes)
            {
                while (reader.MoveToNextAttribute())
                {
                    string attribute = reader.Name;
                    if (attribute != null)
                    {
                        int value;
                        if (StringComparer.OrdinalIgnoreCase.Equals("major", attribute) && int.TryParse(reader.Value, out value))
                        {
                            forceUpgrade.Version.Major = value;
                        }
                        if (StringComparer.OrdinalIgnoreCase.Equals("minor", attribute) && int.TryParse(reader.Value, out value))
                        {
                            forceUpgrade.Version.Minor = value;
                        }
                        if (StringComparer.OrdinalIgnoreCase.Equals("revision", attribute))
                        {
                            // Revision is kept as the raw text, with no placeholder substitution,
                            // unlike the version element.
                            forceUpgrade.Version.Revision = reader.Value;
                        }
                    }
                }
            }
            // Every force element is appended, so duplicates are kept in document order.
            smartClientUpgrade.VersionList.Add(forceUpgrade);
            reader.Read();
        }

        /// <summary>
        /// StringFromXml.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <returns></returns>
        private static string StringFromXml(XmlReader reader)
        {
            string result = String.Empty;
            // IsEmptyElement is captured before Read, because after Read the reader is no longer
            // on the start tag.
            bool isEmptyElement = reader.IsEmptyElement;
            reader.Read();
            // An empty element such as <message/> gives an empty string and is consumed by the
            // single Read above.
            if (!isEmptyElement)
            {
                // Only a text node is taken as the value. Whitespace-only content is ignored by
                // the reader settings, so it also gives an empty string.
                if (reader.NodeType == XmlNodeType.Text)
                {
                    result = reader.Value;
                    reader.Read();
                }
                reader.ReadEndElement();
            }
            return result;
        }
    }
}
