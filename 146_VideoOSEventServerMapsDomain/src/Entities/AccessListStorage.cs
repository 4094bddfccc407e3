/*
 * Keeps a name-to-flag access list in a dictionary and converts it to and from XML. LoadXML reads
 * access elements from a parent element and merges them into the list. GetXML writes the whole
 * list back under a root name the caller chooses, and the other members expose the dictionary
 * directly. GetXML output can be read back by LoadXML, since bool.ToString produces True or False
 * and Boolean.TryParse accepts either letter case.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;

namespace VideoOS.EventServer.Maps.Domain.Entities
{
    public class AccessListStorage : IAccessListStorage
    {
        /// <summary>
        /// Keyed by access name with the default ordinal string comparison, so Admin and admin are
        /// separate entries; protected so subclasses overriding the XML methods work on the same
        /// list.
        /// </summary>
        protected Dictionary<string, bool> _accessList;

        public AccessListStorage()
        {
            _accessList = new Dictionary<string, bool>();
        }

        /// <summary>
        /// Throws ArgumentException when the name is already present, whereas the indexer setter
        /// overwrites an existing entry.
        /// </summary>
        public void Add(string name, bool value)
        {
            _accessList.Add(name, value);
        }
        public bool Remove(string name)
        {
            return _accessList.Remove(name);
        }

        public int Count
        {
            get { return _accessList.Count; }
        }

        public bool Any { get { return _accessList.Count > 0; } }
        public void Clear()
        {
            _accessList.Clear();
        }

        public bool this[string name] {
            get
            {
                return _accessList[name];
            }
            set
            {
                _accessList[name] = value;
            }
        }
        public bool TryGetValue(string name, out bool value)
        {
            return _accessList.TryGetValue(name, out value);
        }

        public bool ContainsKey(string name)
        {
            return _accessList.ContainsKey(name);
        }

        public Dictionary<string, bool>.Enumerator GetEnumerator()
        {
            return _accessList.GetEnumerator();
        }

        /// <summary>
        /// Does not clear the list first, so entries already present keep their value, and for a
        /// name repeated in the XML only the first occurrence counts.
        /// </summary>
        public virtual void LoadXML(System.Xml.XmlElement node)
        {
            foreach (XmlElement rightsItemNode in node)
            {
                if (rightsItemNode.Name == "access")
                {
                    string name = null;
                    // Defaults to true, so an access element with a missing or empty value element
                    // still adds its name as true.
                    bool value = true;

                    XmlElement innerNode;

                    innerNode = rightsItemNode["name"];

                    if (innerNode != null && innerNode.HasChildNodes)
                        name = innerNode.InnerText;

                    innerNode = rightsItemNode["value"];
                    if (innerNode != null && innerNode.HasChildNodes)
                    {
                        // Text that does not parse as a Boolean, such as yes, is also taken as
                        // true rather than skipping the entry.
                        if (!Boolean.TryParse(innerNode.InnerText, out value))
                            value = true;
                    }

                    // Entries with a missing or empty name are dropped.
                    if (!String.IsNullOrEmpty(name) && !_accessList.ContainsKey(name))
                        _accessList.Add(name, value);
                }
            }
        }

        /// <summary>
        /// For a list holding only a=false and root name rights, returns a rights element holding
        /// one access element with name a and value False, with no XML declaration; an empty list
        /// gives an empty rights element.
        /// </summary>
        public virtual string GetXML(string rootName)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                XmlWriterSettings xmlWriterSettings = new XmlWriterSettings();
                xmlWriterSettings.Encoding = Encoding.UTF8;
                xmlWriterSettings.OmitXmlDeclaration = true;

                using (XmlWriter xTextWriter = XmlWriter.Create(ms, xmlWriterSettings))
                {
                    xTextWriter.WriteStartElement(rootName);
                    {
                        foreach (KeyValuePair<string, bool> entry in _accessList)
                        {
                            xTextWriter.WriteStartElement("access");
                            xTextWriter.WriteElementString("name", entry.Key);
                            xTextWriter.WriteElementString("value", entry.Value.ToString());
                            xTextWriter.WriteEndElement();
                        }
                    }
                    xTextWriter.WriteEndElement();

                    // Flush moves buffered output into the stream before it is rewound and read
                    // back, so the returned string holds the whole element.
                    xTextWriter.Flush();

                    ms.Seek(0, System.IO.SeekOrigin.Begin);
                    return (new StreamReader(ms, System.Text.Encoding.UTF8).ReadToEnd());
                }
            }
        }
    }
}
