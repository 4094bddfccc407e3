using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

namespace VideoOS.Management.Common
{
    /// <summary>
    /// This class allows storage of what various tabs in the MC that a role, and hence a member of a role has access to. For each role on which
    /// an ClientSetting object has been applied there is defined access to various tabs in the MC. If the tab is checked (Live, Playback
    /// or Setup) it means that it is enabled for that role. If it is unchecked it will not be available for the given role.
    /// </summary>
    public sealed class ClientSettings : List<ClientSetting>
    {
        /// <summary>
        /// Method to getting the Xml representing the list of ClientSetting objects.
        /// </summary>
        /// <param name="clientSettings">The list of ClientSetting objects to represent in XML format</param>
        public static string GetAsXml(ClientSettings clientSettings)
        {
            if (clientSettings == null)
            {
                throw new ArgumentNullException("clientSettings");
            }
            // Delegates to the array overload, so both overloads produce identical XML.
            return GetAsXml(clientSettings.ToArray());
        }

        /// <summary>
        /// Method to getting the Xml representing the list of ClientSetting objects.
        /// </summary>
        /// <param name="clientSettings">The list of ClientSetting objects to represent in XML format</param>
        public static string GetAsXml(ClientSetting[] clientSettings)
        {
            if (clientSettings == null)
            {
                throw new ArgumentNullException("clientSettings");
            }
            XmlDocument retval = new XmlDocument();
            // An empty input still produces an empty ClientSettings root element, which GetFromXml
            // reads back as an empty list.
            retval.LoadXml("<ClientSettings></ClientSettings>");
            if (clientSettings != null)
            {
                foreach (ClientSetting clientSetting in clientSettings)
                {
                    XmlNode element = retval.CreateNode(XmlNodeType.Element, "ClientSetting",
                        "");

                    XmlNode attribute = retval.CreateNode(XmlNodeType.Attribute, "IDRole", "");
                    // Guid.ToString() uses the dashed "D" format, which new Guid in GetFromXml
                    // reads back.
                    attribute.Value = clientSetting.RoleId.ToString();
                    element.Attributes.SetNamedItem(attribute);

                    attribute = retval.CreateNode(XmlNodeType.Attribute, "Live", "");
                    // Flags are written as "1" or "0"; GetValueAsBool treats only the integer 1 as
                    // true.
                    attribute.Value = clientSetting.Live ? "1" : "0";
                    element.Attributes.SetNamedItem(attribute);

                    attribute = retval.CreateNode(XmlNodeType.Attribute, "Playback", "");
                    attribute.Value = clientSetting.Playback ? "1" : "0";
                    element.Attributes.SetNamedItem(attribute);

                    attribute = retval.CreateNode(XmlNodeType.Attribute, "Setup", "");
                    attribute.Value = clientSetting.Setup ? "1" : "0";
                    element.Attributes.SetNamedItem(attribute);

                    // Duplicate RoleIds are not merged; each entry becomes its own element.
                    retval.DocumentElement.AppendChild(element);
                }
            }
            return retval.OuterXml;
        }

        /// <summary>
        /// Method to creating a list of ClientSetting objects from a string of XML.
        /// </summary>
        /// <param name="clientSettingsXml">The XML to represent</param>
        public static ClientSettings GetFromXml(string clientSettingsXml)
        {
            if (clientSettingsXml == null)
            {
                throw new ArgumentNullException("clientSettingsXml");
            }
            ClientSettings clientSettings = new ClientSettings();
            // An empty string yields an empty list rather than an XML parse error.
            if (!String.IsNullOrEmpty(clientSettingsXml))
            {
                XmlDocument doc = new XmlDocument();
                // Clearing the resolver stops the document from loading external entities or DTDs
                // while parsing.
                doc.XmlResolver = null;
                doc.LoadXml(clientSettingsXml);
                XmlElement root = doc.DocumentElement;
                if (root.Name == "ClientSettings")
                {
                    ClientSetting setting;
                    foreach (XmlNode channelNode in root.ChildNodes)
                    {
                        // Child nodes with other names, including comments and text, are silently
                        // skipped.
                        if (channelNode.Name == "ClientSetting")
                        {
                            // A missing IDRole throws XmlException. A malformed value throws
                            // FormatException from the Guid constructor.
                            setting = new ClientSetting(new Guid(GetAttributeValue("IDRole", channelNode)));

                            string strValue = GetAttributeValue("Live", channelNode);
                            setting.Live = GetValueAsBool(strValue);

                            strValue = GetAttributeValue("Playback", channelNode);
                            setting.Playback = GetValueAsBool(strValue);

                            strValue = GetAttributeValue("Setup", channelNode);
                            setting.Setup = GetValueAsBool(strValue);

                            clientSettings.Add(setting);
                        }
                    }
                }
                else
                {
                    // Any root other than ClientSettings is rejected so unrelated XML cannot be
                    // read as an empty list.
                    throw new XmlException("Root invalid");
                }
            }
            return clientSettings;
        }

        private static bool GetValueAsBool(string value)
        {
            if (String.IsNullOrEmpty(value))
            {
                return false;
            }
            int intValue;
            // Only the value 1 is true. "true", "2" or non-numeric text all read as false instead
            // of throwing.
            if (int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out intValue) && intValue == 1)
            {
                return true;
            }
            return false;
        }

        private static string GetAttributeValue(string attributeName, XmlNode node)
        {
            // A missing attribute throws, so every element must carry IDRole, Live, Playback and
            // Setup.
            XmlNode item = node.Attributes.GetNamedItem(attributeName);
            if (item == null)
            {
                throw new XmlException(String.Format(CultureInfo.CurrentCulture, "Missing attribute {0}", attributeName));
            }
            return item.Value;
        }
    }
}
