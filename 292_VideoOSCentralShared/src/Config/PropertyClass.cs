/*
 * An abstract base that stores named string properties in a SortedList. The properties are loaded
 * from a "properties" child element whose property elements carry name and value attributes, and
 * Serialize writes them back in the same shape in key order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Xml;
using VideoOS.Central.Shared.Info;

namespace VideoOS.Central.Shared.Config
{
	/// <summary>
	/// Base class for objects holding named string properties.
	/// </summary>
	public abstract class PropertyClass
	{
        /// <summary>
        /// A SortedList keeps keys in order, so Serialize always writes properties sorted by name.
        /// </summary>
        protected SortedList _properties = new SortedList();

		public PropertyClass()
		{
		}

        /// <summary>
        /// The node must have a "properties" child, and each property element needs name and value
        /// attributes, or this throws. A repeated name throws from SortedList.Add.
        /// </summary>
        internal PropertyClass(XmlNode xmlNode)
        {
            XmlNode node = xmlNode.SelectSingleNode("properties");

            // get all properties
            foreach (XmlNode property in node)
            {
                _properties.Add(property.Attributes["name"].InnerXml, property.Attributes["value"].InnerXml);
            }
        }

        /// <summary>
        /// Overwrites an existing key or adds a new one. A null key throws.
        /// </summary>
        public void SetProperty(string key, string value)
        {
            if (_properties.Contains(key))
            {
                _properties[key] = value;
            }
            else
            {
                _properties.Add(key, value);
            }
        }

        /// <summary>
        /// A missing key returns null.
        /// </summary>
        public string GetProperty(string key)
        {
            return (string)_properties[key];
        }

        public virtual void Serialize(XmlTextWriter xmlTextWriter)
        {
            xmlTextWriter.WriteStartElement("properties");
            for (int i = 0; i < _properties.Count; i++)
            {
                xmlTextWriter.WriteStartElement("property");
                xmlTextWriter.WriteAttributeString("name", _properties.GetKey(i).ToString());
                // A null value, which SetProperty allows, throws here when ToString is called on
                // it.
                xmlTextWriter.WriteAttributeString("value", _properties.GetByIndex(i).ToString());
                xmlTextWriter.WriteEndElement();
            }
            xmlTextWriter.WriteEndElement();
        }
	}
}
