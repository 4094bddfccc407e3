using System;
using System.Collections;
using System.Xml;

namespace VideoOS.RemoteClient.Application.Common.Plugin
{
    /// <summary>
    /// This object contains a key/value pair of generic content. 
    /// This object is used to provide a plug-in designer a way to add additional information,
    /// beside the plug-in's property object, to the module configuration and export configuration.
    /// </summary>
    public class ExportProperty
    {
        /// <summary>
        /// SortedList keeps keys ordered, so serialization always writes properties in key order;
        /// keys must not be null.
        /// </summary>
        private SortedList _properties = new SortedList();

        /// <summary>
        /// This is returns the value of a key. Keys are arbitrary defined of the plug-in programmer.
        /// * <param name="key">Key identifying one property value</param>
        /// * <returns></returns>
        /// </summary>
        public string GetProperty(string key)
        {
            // A missing key returns null instead of throwing.
            if (_properties.Contains(key))
                return (string) _properties[key];
            return null;
        }

        /// <summary>
        /// This sets a key/value pair to be used by the plug-in in the configuration and export of data.
        /// * <param name="key">Key identifying one property value</param>
        /// * <param name="value">Value to be set for the Key</param>
        /// * <returns></returns>
        /// </summary>
        public void SetProperty(string key, string value)
        {
            if (_properties.Contains(key))
                _properties[key] = value;
            else
                _properties.Add(key, value);
        }

        /// <summary>
        /// Copies every pair over this object's pairs; keys only here are kept. Values are
        /// converted with ToString, so a null value would throw.
        /// </summary>
        internal void SetProperty(ExportProperty exportProperty)
        {
            for (int i = 0; i < exportProperty._properties.Count; i++)
                SetProperty(exportProperty._properties.GetKey(i).ToString(), exportProperty._properties.GetByIndex(i).ToString());
        }

        /// <summary>
        /// Checks only that each key here exists in the other with an equal value; extra keys in
        /// the other still compare as equal.
        /// </summary>
        internal bool CompareContent(ExportProperty property)
        {
            foreach (string key in _properties.Keys)
            {
                if (property._properties.ContainsKey(key))
                {
                    // A null value stored here under a present key throws on Equals.
                    if (!property._properties[key].Equals(_properties[key]))
                        return false;
                }
                else
                    return false;
            }
            return true;
        }

        internal void Serialize(XmlWriter xmlWriter)
        {
            xmlWriter.WriteStartElement("properties");

            for (int i = 0; i < _properties.Count; i++)
            {
                xmlWriter.WriteStartElement("property");
                // Names and values are percent-escaped so any text survives as an attribute and is
                // restored by Deserialize.
                xmlWriter.WriteAttributeString("name", Uri.EscapeDataString(_properties.GetKey(i).ToString()));
                xmlWriter.WriteAttributeString("value", Uri.EscapeDataString(_properties.GetByIndex(i).ToString()));
                xmlWriter.WriteEndElement();
            }
            xmlWriter.WriteEndElement();
        }

        internal void Deserialize(XmlNode xmlNode)
        {
            // Reads back what Serialize writes; a missing "properties" node or attribute throws,
            // and existing keys are overwritten rather than cleared first.
            XmlNode properties = xmlNode.SelectSingleNode("properties");
            foreach (XmlNode node in properties)
            {
                if (node.NodeType == XmlNodeType.Element)
                    _properties[Uri.UnescapeDataString(node.Attributes["name"].InnerText)] 
                        = Uri.UnescapeDataString(node.Attributes["value"].InnerText);
            }
        }
    }
}
