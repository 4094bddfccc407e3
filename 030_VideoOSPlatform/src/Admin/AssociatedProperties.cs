/*
 * Stores a per-plugin string dictionary on a configuration item as one custom property, keyed by
 * the plugin Guid and holding a small XML document. The constructor finds the item's configuration
 * entry and its custom-properties folder, wraps that folder's first child, and loads any stored
 * XML into the dictionary. Callers then edit Properties and call Save, which rebuilds the XML from
 * the whole dictionary. PackProperties and UnpackProperties use the same Top/p/Name/Value layout,
 * so a saved dictionary reads back unchanged.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using VideoOS.ConfigurationApi.ClientService;
using VideoOS.Platform.ConfigurationItems;

namespace VideoOS.Platform.Admin
{
    /// <summary>
    /// Util class for handling associated properties (PRIBEZO 3.1 and later compatible, earlier versions is read-only)
    /// </summary>
    public class AssociatedProperties
    {
        private CustomProperties _customProperties;
        /// <summary>
        /// Guid text used as the entry key, so plugins with different Guids keep separate
        /// dictionaries on the same item.
        /// </summary>
        private string _propertyId;

        /// <summary>
        /// Properties returns this same instance, so edits made through it are exactly what Save
        /// writes.
        /// </summary>
        private Dictionary<string, string> _properties = new Dictionary<string, string>();

        /// <summary>
        /// Retrieves the dictionary associated with this object
        /// </summary>
        public Dictionary<string, string> Properties { get { return _properties; } }

        /// <summary>
        /// Retrieve the DateTime when last modified or (DateTime.MinDate) if never been saved.
        /// </summary>
        public DateTime LastModified
        {
            get
            {
                DateTime dateResult;
                // If the stored value does not parse as a date, TryParse fails and
                // DateTime.MinValue is returned.
                if (DateTime.TryParse(_customProperties.Wrapper.GetPropertyValue("LastModified"), out dateResult))
                    return dateResult;
                return DateTime.MinValue;
            }
        }

        /// <summary>
        /// AssociatedProperties constructor.
        /// </summary>
        /// <param name="item">The item to save associated properties to</param>
        /// <param name="pluginId">Unique Guid to identify the associated information</param>
        public AssociatedProperties(Item item, Guid pluginId)
        {
            if (item == null || item.FQID == null)
                throw new System.ArgumentNullException("item");

            _propertyId = pluginId.ToString();
            string path = Factory.CreatePath(item.FQID);
            // for a RecordingServer item the server to ask is the grandparent's server
            // for all other items the server to ask is the item's own server
            ServerId serverId = item.FQID.ServerId.ServerType == "XPCORS" ? item.FQID.GetParent().GetParent().ServerId : item.FQID.ServerId;
            ConfigurationItem ciOfTheItem = ConfigurationService.GetItem(serverId, path);

            ConfigurationItem cpfolder = null;

            if (!ciOfTheItem.ChildrenFilled)
            {
                ciOfTheItem.Children = ConfigurationService.GetChildren(serverId, ciOfTheItem.Path);
            }

            // Only the first child of type CustomPropertiesFolder is used; any later match is
            // ignored.
            foreach (ConfigurationItem ci in ciOfTheItem.Children)
            {
                if (ci.ItemType == "CustomPropertiesFolder")
                {
                    cpfolder = ci;
                    break;
                }
            }

            bool ok = false;
            if (cpfolder != null)
            {
                if (!cpfolder.ChildrenFilled)
                {
                    cpfolder.Children = ConfigurationService.GetChildren(serverId, cpfolder.Path);
                }

                // A null or empty child list leaves ok false and ends in the exception below.
                if (cpfolder.Children != null && cpfolder.Children.Length > 0)
                {
                    _customProperties = new CustomProperties(serverId, cpfolder.Children[0]);

                    if (_customProperties != null)
                    {
                        string xmlProperties = _customProperties.GetProperty(_propertyId);
                        // Null means nothing is stored for this plugin yet; the dictionary starts
                        // empty and construction still succeeds.
                        if(xmlProperties != null)
                        {
                            UnpackProperties(xmlProperties);
                        }
                        ok = true;
                    }
                }
            }

            if (!ok)
            {
                throw new DRARIVELException("Server does not support custom properties");
            }
        }

        /// <summary>
        /// Save the property dictionary
        /// </summary>
        public void Save()
        {
            // The XML is set before Save so the persisted state matches the current dictionary;
            // keys removed from Properties are dropped from storage as well.
            _customProperties.SetProperty(_propertyId, PackProperties());
            _customProperties.Save();
        }

        /// <summary>
        /// A p element lacking Name or Value is skipped. Malformed XML fails in Load before any
        /// entry is added, is only logged, and leaves the dictionary empty. A repeated Name makes
        /// Add throw ArgumentException, which this catch does not handle, so it propagates out of
        /// the constructor.
        /// </summary>
        private void UnpackProperties(string xml)
        {
            MemoryStream stream = null;
            try
            {
                stream = new MemoryStream(Encoding.UTF8.GetBytes(xml));
                stream.Flush();
                stream.Position = 0;
                XmlDocument doc = new XmlDocument();
                doc.Load(stream);
                XmlNodeList nl = doc.SelectNodes("Top/p");
                if (nl != null)
                {
                    foreach (XmlNode node in nl)
                    {
                        XmlNode name = node.SelectSingleNode("Name");
                        XmlNode value = node.SelectSingleNode("Value");
                        if (name != null && value != null)
                        {
                            _properties.Add(name.InnerText, value.InnerText);
                        }
                    }
                }
            }
            catch (XmlException e)
            {
                EnvironmentManager.Instance.Log(true, "UserControlDRARIVELTab", e.Message);
            }
            finally
            {
                if (stream != null)
                    stream.Dispose();
            }
        }

        /// <summary>
        /// For example, {"Zoom":"2"} becomes an XML declaration followed by
        /// &lt;Top&gt;&lt;p&gt;&lt;Name&gt;Zoom&lt;/Name&gt;&lt;Value&gt;2&lt;/Value&gt;&lt;/p&gt;&lt;/Top&gt;.
        /// An empty dictionary gives an empty Top element. WriteElementString escapes markup
        /// characters in keys and values.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2202:Do not dispose objects multiple times", Justification="It is OK to dispose streams multiple times")]
        private string PackProperties()
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Encoding = Encoding.UTF8;
            string result = string.Empty;

            using (MemoryStream stream = new MemoryStream())
            {
                using (XmlWriter w = XmlWriter.Create(stream, settings))
                {
                    w.WriteStartDocument();
                    w.WriteStartElement("Top");

                    foreach (string key in _properties.Keys)
                    {
                        w.WriteStartElement("p");
                        w.WriteElementString("Name", key);
                        w.WriteElementString("Value", _properties[key]);
                        w.WriteEndElement();
                    }

                    w.WriteEndElement();
                    w.WriteEndDocument();
                }

                // The bytes are read only after the inner using has disposed the writer, which
                // flushes its buffered output; reading earlier could give truncated XML.
                result = Encoding.UTF8.GetString(stream.ToArray());
            }
            return result;
        }

    }
}
