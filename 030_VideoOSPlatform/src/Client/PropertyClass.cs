#pragma warning disable 1591
#pragma warning disable SA1600

using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Text;
using System.Xml;
using VideoOS.Platform.Util;

namespace VideoOS.Platform.Client
{
    /// <summary>
    /// Define properties for the view item that is placed on the server, used for restoration of view setups by the client at login.
    /// The exact way these properties are implemented are left to the developer, as long as these functions work as described.
    /// </summary>
    public abstract class PropertyClass
    {
        /// <summary>
        /// SortedList keeps keys ordered, so Serialize always writes properties sorted by name.
        /// Only string values are stored here.
        /// </summary>
        protected SortedList _properties = new SortedList();
        /// <summary>
        /// Kept only in memory; Serialize never writes these.
        /// </summary>
        protected SortedList _temporaryProperties = new SortedList();

        public PropertyClass()
        {
        }

        /// <summary>
        /// Replaces all properties with those in the node and reports whether anything differed.
        /// The node must contain a properties element whose children each carry name and value
        /// attributes, or the call throws.
        /// </summary>
        internal virtual bool Update(XmlNode xmlNode, List<Guid> idUpdateForChanges, bool force)
        {
            bool isDirty = false;

            XmlNode properties = xmlNode.Name == "properties" ? xmlNode : xmlNode.SelectSingleNode("properties");
            int i = 0;
            foreach (XmlNode propertyNode in properties)
            {
                ++i;
                if (_properties.ContainsKey(propertyNode.Attributes["name"].InnerText))
                {
                    string s1 = _properties[propertyNode.Attributes["name"].InnerText] as string;
                    string s2 = propertyNode.Attributes["value"].InnerText;
                    if (s1 != s2)
                    {
                        isDirty = true;
                    }
                }
                else
                {
                    isDirty = true;
                }
            }
            // Counts differ when a stored key is missing from the node, which the loop above does
            // not see.
            if (i != _properties.Count)
            {
                isDirty = true;
            }
            _properties.Clear();
            // A duplicate name in the node makes SortedList.Add throw after the old properties
            // were cleared.
            foreach (XmlNode propertyNode in properties)
            {
                _properties.Add(propertyNode.Attributes["name"].InnerText, propertyNode.Attributes["value"].InnerText);
            }
            return isDirty;
        }

        /// <summary>
        /// Check to see if the two instances of this object contains the same content.
        /// </summary>
        /// <param name="property"></param>
        /// <returns>true if content is the same</returns>
        internal virtual bool CompareContent(PropertyClass property)
        {
            // One-way check: extra keys only in the other instance still compare as equal.
            foreach (string key in _properties.Keys)
            {
                if (property._properties.ContainsKey(key))
                {
                    if (!property._properties[key].Equals(_properties[key]))
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Clear all properties.
        /// </summary>
        public void ClearProperties()
        {
            // A new list rather than Clear, so a collection earlier returned by GetPropertyKeys
            // keeps the old keys.
            _properties = new SortedList();
        }

        /// <summary>
        /// Set a named property.
        /// </summary>
        public void SetProperty(string key, string value)
        {
            if (_properties.Contains(key))
            {
                // Setting null removes the key, so a stored value is never null.
                if (value == null)
                    _properties.Remove(key);
                else
                    _properties[key] = value;

            }
            else
            {
                if (value != null)
                    _properties.Add(key, value);
            }
        }

        /// <summary>
        /// Get a custom property.
        /// </summary>
        public string GetProperty(string key)
        {
            // Returns null for a missing key rather than throwing.
            return (string)_properties[key];
        }

        public ICollection GetPropertyKeys()
        {
            return _properties.Keys;
        }

        /// <summary>
        /// Set a temporary property, used on the local client only, not stored on server.
        /// </summary>
        /// <param name="key">Key identifying the temporary property.</param>
        /// <param name="value">Property value.</param>
        public void SetTemporaryProperty(string key, Object value)
        {
            if (_temporaryProperties.Contains(key))
            {
                _temporaryProperties[key] = value;
            }
            else
            {
                _temporaryProperties.Add(key, value);
            }
        }

        /// <summary>
        /// Get a temporary property, used on the local client only, not stored on server.
        /// </summary>
        /// <param name="key">Key identifying the temporary property.</param>
        /// <returns>Property value.</returns>
        public Object GetTemporaryProperty(string key)
        {
            return _temporaryProperties[key];
        }

        /// <summary>
        /// Writes the property values as XML to the given writer.
        /// </summary>
        public virtual void Serialize(XmlTextWriter xmlTextWriter)
        {
            // Output shape: <properties><property name="..." value="..."/>...</properties>, the
            // same shape Update and Deserialize read.
            xmlTextWriter.WriteStartElement("properties");
            for (int i = 0; i < _properties.Count; ++i)
            {
                xmlTextWriter.WriteStartElement("property");
                xmlTextWriter.WriteAttributeString("name", _properties.GetKey(i).ToString());
                xmlTextWriter.WriteAttributeString("value", _properties.GetByIndex(i).ToString());
                xmlTextWriter.WriteEndElement();
            }
            xmlTextWriter.WriteEndElement();
        }

        /// <summary>
        /// Called when item is serialized to a string.
        /// </summary>
        /// <returns>Serialized property values that will be stored on the server.</returns>
        [SuppressMessage("Microsoft.Reliability", "CA2000")]
        public virtual String SerializeToString()
        {
            MemoryStream stream = new MemoryStream();
            XmlTextWriter xtw = new XmlTextWriter(stream, System.Text.Encoding.UTF8);
            Serialize(xtw);
            xtw.Flush();
            // The XmlDocument load normalises the output and drops the encoding declaration from
            // OuterXml.
            stream.Position = 0;
            var content = new XmlDocument();
            content.Load(stream);

            return content.OuterXml;
        }

        /// <summary>
        /// Called when item is serialized to an XML node.
        /// </summary>
        /// <returns>Serialized property values that will be stored on the server.</returns>
        [SuppressMessage("Microsoft.Reliability", "CA2000")]
        public virtual XmlNode SerializeToXmlNode()
        {
            MemoryStream stream = new MemoryStream();
            XmlTextWriter xtw = new XmlTextWriter(stream, System.Text.Encoding.UTF8);
            Serialize(xtw);
            xtw.Flush();
            stream.Position = 0;
            var document = new XmlDocument();
            document.Load(stream);

            // FirstChild is the properties element because no XML declaration is written; the node
            // belongs to a new document and must be imported before use elsewhere.
            return document.FirstChild;
        }

        public virtual void Deserialize(XmlNode xmlNode)
        {
            // Accepts the properties element itself, a parent holding it, or a parent holding
            // viewitem/properties.
            XmlNode properties = xmlNode.Name == "properties" ? xmlNode : xmlNode.SelectSingleNode("properties");
            if (properties == null)
            {
                properties = xmlNode.SelectSingleNode("viewitem/properties");
            }
            if (properties != null)
            {
                foreach (XmlNode propertyNode in properties)
                {
                    // Merges into the existing properties; keys missing from the node are kept,
                    // unlike Update, which replaces everything.
                    _properties[propertyNode.Attributes["name"].InnerText] = propertyNode.Attributes["value"].InnerText;
                }
            }
        }
    }
}
