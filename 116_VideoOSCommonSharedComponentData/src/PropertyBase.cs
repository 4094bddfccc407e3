using System;
using System.Collections.Generic;
using System.Xml;

namespace VideoOS.Common.SharedComponent.Data
{
    /// <summary>
    /// Base of the view entities (view group, group, view and view item): the id, display name and
    /// shortcut attributes of the entity's element and the name/value pairs of its properties element.
    /// </summary>
    public abstract class PropertyBase
    {
        private readonly string _elementName;
        private readonly Dictionary<string, string> _properties = new Dictionary<string, string>();

        /// <summary>
        /// Initializes a new instance for the element of this name.
        /// </summary>
        protected PropertyBase(string elementName)
        {
            _elementName = elementName;
        }

        /// <summary>
        /// The name of the entity's element.
        /// </summary>
        public string ElementName
        {
            get { return _elementName; }
        }

        public Guid Id { get; set; }

        public string DisplayName { get; set; }

        public string Shortcut { get; set; }

        /// <summary>
        /// The entity's properties by name.
        /// </summary>
        public Dictionary<string, string> Properties
        {
            get { return _properties; }
        }

        /// <summary>
        /// Reads the attributes of the entity's element, on which the reader stands; an attribute that
        /// is not there leaves its value as it was.
        /// </summary>
        public virtual void ReadXml(XmlReader reader)
        {
            ReadAttributes(reader);
        }

        /// <summary>
        /// Reads the id, display name and shortcut attributes of the element on which the reader stands.
        /// </summary>
        protected void ReadAttributes(XmlReader reader)
        {
            string id = reader.GetAttribute("id");
            if (!string.IsNullOrEmpty(id))
            {
                Id = new Guid(id);
            }
            string displayName = reader.GetAttribute("displayname");
            if (displayName != null)
            {
                DisplayName = displayName;
            }
            string shortcut = reader.GetAttribute("shortcut");
            if (shortcut != null)
            {
                Shortcut = shortcut;
            }
        }

        /// <summary>
        /// Writes the attributes of the entity's element, which the caller has started.
        /// </summary>
        public virtual void WriteXml(XmlWriter writer)
        {
            WriteAttributes(writer);
        }

        /// <summary>
        /// Writes the attributes of the entity's element without its children; at this level the
        /// same as WriteXml.
        /// </summary>
        public virtual void WriteXmlFragment(XmlWriter writer)
        {
            WriteAttributes(writer);
        }

        private void WriteAttributes(XmlWriter writer)
        {
            writer.WriteAttributeString("id", Id.ToString());
            writer.WriteAttributeString("displayname", DisplayName ?? string.Empty);
            writer.WriteAttributeString("shortcut", Shortcut ?? string.Empty);
        }

        /// <summary>
        /// Reads the property elements of a properties element.
        /// </summary>
        protected void ReadProperty(XmlReader reader)
        {
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element && reader.Name == "property")
                {
                    string name = reader.GetAttribute("name");
                    if (name != null)
                    {
                        _properties[name] = reader.GetAttribute("value");
                    }
                }
            }
        }

        /// <summary>
        /// Writes the properties element.
        /// </summary>
        protected void WriteProperty(XmlWriter writer)
        {
            writer.WriteStartElement("properties");
            foreach (KeyValuePair<string, string> property in _properties)
            {
                writer.WriteStartElement("property");
                writer.WriteAttributeString("name", property.Key);
                writer.WriteAttributeString("value", property.Value ?? string.Empty);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// Reads the entity's element: its attributes, its properties element and, through ReadChild,
        /// each other child element.
        /// </summary>
        protected void ReadElement(XmlReader reader)
        {
            bool started = false;
            while (reader.Read())
            {
                if (reader.NodeType != XmlNodeType.Element)
                {
                    continue;
                }
                if (!started && reader.Name == _elementName)
                {
                    started = true;
                    ReadXmlAttributes(reader);
                    if (reader.IsEmptyElement)
                    {
                        return;
                    }
                }
                else if (reader.Name == "properties")
                {
                    using (XmlReader properties = reader.ReadSubtree())
                    {
                        ReadProperty(properties);
                    }
                }
                else
                {
                    string name = reader.Name;
                    using (XmlReader child = reader.ReadSubtree())
                    {
                        ReadChild(name, child);
                    }
                }
            }
        }

        /// <summary>
        /// Reads the attributes of the element (ReadElement's first step).
        /// </summary>
        protected virtual void ReadXmlAttributes(XmlReader reader)
        {
            ReadAttributes(reader);
        }

        /// <summary>
        /// Reads a child element other than properties, from a reader that holds just that element.
        /// </summary>
        protected virtual void ReadChild(string name, XmlReader reader)
        {
        }
    }
}
