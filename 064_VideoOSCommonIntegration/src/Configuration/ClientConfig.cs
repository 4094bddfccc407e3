/*
 * Converts client profile settings, each a key with a string value and a locked flag, to and from
 * XML with a Settings root holding one Setting element per entry. ClientProfileSettings is a
 * KeyedCollection indexed by each setting's Key, which TryGetValue looks up. GetAsXml builds the
 * XML from a collection or an array. GetFromXml parses it back, and on most errors it returns
 * whatever settings it had read before the failure.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml;
using System.Xml.XPath;
using System.Linq;

namespace VideoOS.Common.Integration.Configuration
{
	public class ClientProfileSettings : KeyedCollection<string, ClientProfileSetting>
	{
		/// <summary>
		/// Needs a non-null collection because it is copied to an array first; only the array
		/// overload treats null as empty.
		/// </summary>
		public static string GetAsXml(ClientProfileSettings clientProfileSettings)
		{
			return GetAsXml(clientProfileSettings.ToArray());
		}

		public static string GetAsXml(ClientProfileSetting[] clientProfileSettings)
		{
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(@"<Settings></Settings>");
			// A null or empty array leaves the root with no children, so the result is just the
			// Settings element.
			if (clientProfileSettings != null)
			{
				XmlNode setting, attribute, valueNode, lockedNode;
            
				foreach (ClientProfileSetting clientProfileSetting in clientProfileSettings)
				{
                    //Setting
					setting = xmlDoc.CreateNode(XmlNodeType.Element, @"Setting", null);

                    //Setting - Attributes
					attribute = xmlDoc.CreateNode(XmlNodeType.Attribute, @"key", null);
					// The key goes in an attribute while Value and Locked are child elements,
					// which are the exact places GetFromXml reads them from.
					attribute.Value = clientProfileSetting.Key;
					setting.Attributes.SetNamedItem(attribute);

                    //Setting - Values
					valueNode = xmlDoc.CreateNode(XmlNodeType.Element, @"Value", null);
					valueNode.InnerText = clientProfileSetting.Value;
					setting.AppendChild(valueNode);
                
                    //Setting - locked
					lockedNode = xmlDoc.CreateNode(XmlNodeType.Element, @"Locked", null);
					// bool.ToString writes "True" or "False", and Boolean.TryParse in GetFromXml
					// accepts both.
					lockedNode.InnerText = clientProfileSetting.Locked.ToString();
					setting.AppendChild(lockedNode);
                    
                    //Add setting under the Settings
					xmlDoc.DocumentElement.AppendChild(setting);
				}
			}
			return xmlDoc.OuterXml;
		}
        
        public static ClientProfileSettings GetFromXml(string clientProfileSettingsXml)
        {
            ClientProfileSettings clientProfileSettings = new ClientProfileSettings();
            // Any failure other than OutOfMemoryException ends parsing silently and keeps the
            // settings added so far. Examples are malformed XML, a Setting without a Value or
            // Locked child, or a repeated key, since KeyedCollection.Add throws on duplicates.
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(clientProfileSettingsXml);
                XPathNavigator navigator = xmlDoc.CreateNavigator();

                // retrieve all settings
                XPathNodeIterator nodes = navigator.Select(@"//Settings/Setting");

                // iterate across all settings
                foreach (XPathNavigator node in nodes)
                {
                    // key
                    string keyValue = node.GetAttribute("key", String.Empty);

                    // value
                    XPathNavigator xPathNavigator = node.SelectSingleNode("Value");
                    string valueElementValue = xPathNavigator.Value;

                    // locked
                    XPathNavigator locked = node.SelectSingleNode("Locked");

                    //Default is to lock, if locked cannot be read
                    bool lockValue = true;

                    // Text such as "yes" or "1" does not parse, so the setting stays locked;
                    // TryParse ignores case and surrounding whitespace.
                    if (!Boolean.TryParse(locked.Value, out lockValue))
                    {
                        lockValue = true;
                    }
                    
                    ClientProfileSetting clientProfileSetting = new ClientProfileSetting(keyValue, valueElementValue, lockValue);
                    clientProfileSettings.Add(clientProfileSetting);
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch
            {
            }
            return clientProfileSettings;
        }

        /// <summary>
        /// Matches only member names, ignoring case, so numeric strings never match.
        /// </summary>
        private static bool EnumIsDefined(Type enumType, string value)
        {
            if (!enumType.IsEnum)
            {
                throw new Exception("Input parameter 'enumType' does not represent an enum.");
            }

            List<string> list = new List<string>(Enum.GetNames(enumType));
            if (list.Contains(value, StringComparer.OrdinalIgnoreCase))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Each item is indexed under its own Key, which must be unique within the collection.
        /// </summary>
        protected override string GetKeyForItem(ClientProfileSetting item)
		{
			return item.Key;
		}
        
        /// <summary>
        /// Attempts to get the value associated with the specified key.
        /// </summary>
        /// <param name="key">The key of the value to get.</param>
        /// <param name="clientProfileSetting">This parameter is passed uninitialized.</param>
        /// <returns>true if the ClientProfileSettings contains an element with the specified key; otherwise, false.</returns>
        public bool TryGetValue(string key, out ClientProfileSetting clientProfileSetting)
        {
            // With the default constructor the lookup dictionary is created only when the first
            // item is added, so an empty collection returns false here.
            if (Dictionary == null)
            {
                clientProfileSetting = null;
                return false;
            }

            return Dictionary.TryGetValue(key, out clientProfileSetting);
        }

	}
    
	public class ClientProfileSetting
	{
		public ClientProfileSetting(string key, string value, bool locked)
		{
			Key = key;
			Value = value;
			Locked = locked;
		}

		public string Key { get; private set; }
		public string Value { get; set; }
		public bool Locked { get; set; }
    
    }
}
