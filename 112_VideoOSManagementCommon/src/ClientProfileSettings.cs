using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml;
using System.Xml.XPath;

namespace VideoOS.Management.Common
{
    /// <summary>
    /// An object describing an entire collection of client profile settings
    /// Convenience methods are provided for serializing and de-serializing this list to and from xml.
    /// </summary>
    public class ClientProfileSettings : KeyedCollection<string, ClientProfileSetting>
    {
        /// <summary>
        /// Returns a serialized client profile settings collection in xml format
        /// </summary>
        public static string GetAsXml(ClientProfileSettings clientProfileSettings)
        {
            // Throws NullReferenceException when the argument is null, unlike the array overload,
            // which accepts null.
            return GetAsXml(clientProfileSettings.ToArray());
        }

        /// <summary>
        /// Returns a serialized client profile settings collection in xml format
        /// </summary>
        public static string GetAsXml(ClientProfileSetting[] clientProfileSettings)
        {
            const string xmlStr = "<Settings></Settings>";
            var doc = new XmlDocument();
            doc.LoadXml(xmlStr);
            if (clientProfileSettings != null)
            {
                foreach (var clientProfileSetting in clientProfileSettings)
                {
                    var clientProfileSettingElement = doc.CreateNode(XmlNodeType.Element, "Setting", null);

                    var attribute = doc.CreateNode(XmlNodeType.Attribute, "key", null);
                    attribute.Value = clientProfileSetting.Key;
                    clientProfileSettingElement.Attributes.SetNamedItem(attribute);

                    var valueElement = doc.CreateNode(XmlNodeType.Element, "Value", null);
                    valueElement.InnerText = clientProfileSetting.Value;
                    clientProfileSettingElement.AppendChild(valueElement);

                    var lockedElement = doc.CreateNode(XmlNodeType.Element, "Locked", null);
                    // bool.ToString writes "True" or "False", which bool.TryParse reads back
                    // because it ignores case.
                    lockedElement.InnerText = clientProfileSetting.Locked.ToString();                    
                    clientProfileSettingElement.AppendChild(lockedElement);

                    doc.DocumentElement.AppendChild(clientProfileSettingElement);
                }
            }
            return doc.OuterXml;
        }

        /// <summary>
        /// Returns a de-serialized collection of client profile settings
        /// </summary>
        public static ClientProfileSettings GetFromXml(string clientProfileSettingsXml)
        {
            // Unlike the credentials reader, this one throws on null, empty or malformed input.
            var settings = new ClientProfileSettings();

            var doc = new XmlDocument();
            doc.LoadXml(clientProfileSettingsXml);

            foreach (XPathNavigator n in doc.CreateNavigator().Select("//Settings/Setting"))
            {
                var key = n.GetAttribute("key", string.Empty);
                // A Setting element with no Value child throws NullReferenceException here.
                var value = n.SelectSingleNode("Value").Value;
                var locked = n.SelectSingleNode("Locked");

                bool isLocked;
                // A missing or unreadable Locked value is treated as locked.
                if (locked == null || !bool.TryParse(locked.Value, out isLocked))
                    isLocked = true;

                var clientProfileSetting = new ClientProfileSetting(key, value, isLocked);

                // A repeated key throws, because KeyedCollection does not allow duplicate keys.
                settings.Add(clientProfileSetting);

            }
            return settings;
        }

        /// <summary>
        /// Retrieves the client profile setting with the specified key for combination with corresponding value
        /// </summary>
        protected override string GetKeyForItem(ClientProfileSetting item)
        {
            if (item == null)
                throw new ArgumentNullException("item");

            return item.Key;
        }

        /// <summary>
        /// Retrieves the client profile setting with the specified key for combination with corresponding container settings
        /// </summary>
        public bool TryGetValue(string key, out ClientProfileSetting clientProfileSetting)
        {
            // KeyedCollection creates its lookup dictionary lazily, so it can be null while the
            // collection is small or empty. A match that exists only in the list is then missed.
            if (Dictionary != null)
            {
                return Dictionary.TryGetValue(key, out clientProfileSetting);
            }
            clientProfileSetting = null;
            return false;
        }
    }
}
