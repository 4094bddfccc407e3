/*
 * A string-to-string dictionary of server capabilities, each stored under the tag name it had in
 * the XML. ReadXml turns every child of a servercapabilities element into an entry, and WriteXml
 * writes each entry back as a child element. ConnectUpdate and Signatures are typed views over the
 * same entries, converted through ValueHelper's yes/no helpers. Every IDictionary member forwards
 * to the protected Items dictionary, so typed and dictionary access share one store.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Calbevia.AxWrapper.ImageServer
{
    [CollectionDataContract(Name = "servercapabilities")]
    public class ServerCapabilities
        : IDictionary<String, String>, IXmlSerializable, IExtensibleDataObject
    {
        public ServerCapabilities()
        {
            this.Items = new Dictionary<string, string>();
        }

        #region Public Properties

        /// <summary>
        /// Reads the "connectupdate" entry: null when the entry is absent, otherwise whatever
        /// ValueHelper.ParseYesNo returns for its text.
        /// </summary>
        [IgnoreDataMember]
        public bool? ConnectUpdate
        {
            get
            {
                return this.GetYesNoFromTagName("connectupdate");
            }
            // Setting the property writes the entry through SetYesNo, replacing any value read
            // from XML.
            protected set
            {
                this.SetYesNo("connectupdate", value);
            }
        }

        [IgnoreDataMember]
        public bool? Signatures
        {
            get
            {
                return this.GetYesNoFromTagName("signatures");
            }
            protected set
            {
                this.SetYesNo("signatures", value);
            }
        }

        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

        #region Private Methods

        /// <summary>
        /// Returns null instead of throwing when the tag is absent, unlike the indexer.
        /// </summary>
        private string GetStringFromTagName(string tagName)
        {
            string value;
            return this.Items.TryGetValue(tagName, out value)
                ? value
                : null;
        }

        private bool? GetYesNoFromTagName(string tagName)
        {
            string value;
            return this.Items.TryGetValue(tagName, out value)
                ? ValueHelper.ParseYesNo(value)
                : default(bool?);
        }

        /// <summary>
        /// Uses the indexer form, so an existing entry is overwritten instead of raising a
        /// duplicate-key error.
        /// </summary>
        private void SetYesNo(string tagName, bool? value)
        {
            this.Items[tagName] = ValueHelper.ToYesNo(value);
        }

        #endregion

        public XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// The depth is taken before MoveToContent. A self-closing servercapabilities element is
        /// consumed entirely by ReadStartElement, so isEmpty skips the ReadEndElement call, which
        /// would otherwise fail.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            var depth = reader.Depth;
            var isEmpty = reader.MoveToContent() == XmlNodeType.Element && reader.IsEmptyElement;
            reader.ReadStartElement("servercapabilities");
            // Continues over child start elements deeper than the entry depth. IsStartElement
            // moves past whitespace, and the closing servercapabilities tag ends the loop.
            while (reader.Depth > depth
                && reader.IsStartElement())
            {
                var tagName = reader.LocalName;
                var tagValue = reader.ReadElementString();
                // Uses the indexer, so a repeated tag name keeps its last value instead of
                // throwing.
                this[tagName] = tagValue;
            }

            if (!isEmpty)
            {
                reader.ReadEndElement();
            }
        }

        /// <summary>
        /// Every key becomes an element name, so keys must be valid XML names; the output order
        /// follows the dictionary's enumeration.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("servercapabilities");
            foreach (var kvp in this)
            {
                writer.WriteElementString(kvp.Key, kvp.Value);
            }

            writer.WriteEndElement();
        }

        /// <summary>
        /// Backing store for every dictionary operation. The constructor creates it, and the
        /// members below assume it is not null.
        /// </summary>
        [IgnoreDataMember]
        protected Dictionary<String, String> Items { get; set; }

        #region IDictionary<String,String> Members

        /// <summary>
        /// Dictionary.Add throws on an existing key, unlike the indexer setter.
        /// </summary>
        public void Add(string key, string value)
        {
            this.Items.Add(key, value);
        }

        public bool ContainsKey(string key)
        {
            return this.Items.ContainsKey(key);
        }

        public ICollection<string> Keys
        {
            get
            {
                return this.Items.Keys;
            }
        }

        public bool Remove(string key)
        {
            return this.Items.Remove(key);
        }

        public bool TryGetValue(string key, out string value)
        {
            return this.Items.TryGetValue(key, out value);
        }

        public ICollection<string> Values
        {
            get
            {
                return this.Items.Values;
            }
        }

        /// <summary>
        /// Getting a missing key throws KeyNotFoundException; TryGetValue avoids that where a key
        /// may be absent.
        /// </summary>
        public string this[string key]
        {
            get
            {
                return this.Items[key];
            }
            set
            {
                this.Items[key] = value;
            }
        }

        #endregion

        #region ICollection<KeyValuePair<String,String>> Members

        public void Clear()
        {
            this.Items.Clear();
        }

        public int Count
        {
            get
            {
                return this.Items.Count;
            }
        }

        #endregion

        #region IEnumerable<KeyValuePair<String,String>> Members

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
        {
            return this.Items.GetEnumerator();
        }

        #endregion

        #region ICollection<KeyValuePair<String,String>> Members

        /// <summary>
        /// These explicit interface members cast Items to ICollection of pairs to reach
        /// Dictionary's own explicit implementations.
        /// </summary>
        void ICollection<KeyValuePair<string, string>>.Add(KeyValuePair<string, string> item)
        {
            ((ICollection<KeyValuePair<string, string>>)this.Items).Add(item);
        }

        bool ICollection<KeyValuePair<string, string>>.Contains(KeyValuePair<string, string> item)
        {
            return ((ICollection<KeyValuePair<string, string>>)this.Items).Contains(item);
        }

        void ICollection<KeyValuePair<string, string>>.CopyTo(KeyValuePair<string, string>[] array, int arrayIndex)
        {
            ((ICollection<KeyValuePair<string, string>>)this.Items).CopyTo(array, arrayIndex);
        }

        bool ICollection<KeyValuePair<string, string>>.IsReadOnly
        {
            get
            {
                return ((ICollection<KeyValuePair<string, string>>)this.Items).IsReadOnly;
            }
        }

        bool ICollection<KeyValuePair<string, string>>.Remove(KeyValuePair<string, string> item)
        {
            return ((ICollection<KeyValuePair<string, string>>)this.Items).Remove(item);
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return ((IEnumerable)this.Items).GetEnumerator();
        }

        #endregion
    }
}
