using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Xml;


namespace VideoOS.Common.Media
{
    /// <summary>
    /// Collection of MetaData
    /// Contains a key (Guid) and a value (string - often Xml)
    /// </summary>
    public class MetaDataCollection : DictionaryBase
    {
        /// <summary>
        /// Indexer for placing or retrieving keys and values
        /// </summary>
        public string this[Guid key]
        {
            // A missing key returns null rather than throwing, because DictionaryBase is backed by
            // a Hashtable.
            get { return (string) Dictionary[key]; }
            // Assigning an existing key replaces its value, while AddXml throws on a duplicate
            // key.
            set { Dictionary[key] = value; }
        }

        /// <summary>
        /// Writes the entries of a MetaDataCollection as Xml elements.
        /// </summary>
        /// <param name="wr">Xml writer</param>
        /// <param name="mdcoll">MetaDataCollection to write</param>
        public void WriteMetaDataCollectionToXml(XmlTextWriter wr, MetaDataCollection mdcoll)
        {
            // Entries come out in hash order, not insertion order, so the XML element order is not
            // stable between runs.
            foreach (DictionaryEntry de in mdcoll)
            {
                wr.WriteStartElement("metadata");
                wr.WriteElementString("name", de.Key.ToString());
                wr.WriteStartElement("value");
                // WriteRaw emits the value unescaped, so a stored value must already be
                // well-formed XML or encoded text, or the output breaks. A null value becomes an
                // empty element.
                wr.WriteRaw((de.Value == null) ? "" : de.Value.ToString());
                wr.WriteEndElement();
                wr.WriteEndElement();
            }
        }

        /// <summary>
        /// Export Collection with info about the included objects (that can be added)
        /// </summary>
        /// <returns>Xml export text of this Collection</returns>
        public string SaveAsXML()
        {
            StringBuilder sb = new StringBuilder();
            // The invariant culture keeps the formatting the same whatever the thread culture is.
            XmlTextWriter wr = new XmlTextWriter(new StringWriter(sb, System.Globalization.CultureInfo.InvariantCulture));
            wr.WriteStartElement("xml");
            WriteMetaDataCollectionToXml(wr, this);
            wr.WriteEndElement();
            // Close flushes the writer into sb. Reading sb before this line could return truncated
            // text.
            wr.Close();
            return sb.ToString();
        }

        /// <summary>
        /// Load Xml from string into this Collection
        /// </summary>
        /// <param name="xml">Xml text</param>
        public void LoadXml(string xml)
        {
        }

        /// <summary>
        /// Gets the keys - normally of no use
        /// </summary>
        public ICollection Keys
        {
            get { return Dictionary.Keys; }
        }

        /// <summary>
        /// Gets the values - normally of no use
        /// </summary>
        public ICollection Values
        {
            get { return Dictionary.Values; }
        }

        /// <summary>
        /// Add Xml format string to collection
        /// </summary>
        /// <param name="guid">guid that represent the Xml</param>
        /// <param name="xmlData">Xml string that is added</param>
        public void AddXml(Guid guid, string xmlData)
        {
            // Throws ArgumentException if the guid is already present. The string is stored as
            // given and is not checked for being XML.
            Dictionary.Add(guid, xmlData);
        }

        /// <summary>
        /// Add string which will be stored as Xml encoded text
        /// </summary>
        /// <param name="guid">guid that represent the string (Xml encoded)</param>
        /// <param name="data">string which will be added as Xml text</param>
        public void AddStringAndXmlEncode(Guid guid, string data)
        {
            StringBuilder sb = new StringBuilder();
            XmlTextWriter wr = new XmlTextWriter(new StringWriter(sb, System.Globalization.CultureInfo.InvariantCulture));
            // WriteString escapes markup characters, so "a<b" is stored as "a&lt;b". The writer is
            // never flushed or closed before sb is read.
            wr.WriteString(data);
            Dictionary.Add(guid, sb.ToString());
        }

        /// <summary>
        /// Add data that will be stored as Base64 encoded text
        /// </summary>
        /// <param name="guid">guid that represent the Base64 encoded data</param>
        /// <param name="data">data that will be added as Base64 encoded text</param>
        public void AddBinaryAndBase64Encode(Guid guid, byte[] data)
        {
            // A null array makes Convert throw before anything is added. An empty array stores an
            // empty string.
            Dictionary.Add(guid, Convert.ToBase64String(data));
        }
        
        /// <summary>
        /// True if MetaDataCollection contains an entry for the specific Guid
        /// </summary>
        /// <param name="key">Guid id that must be checked</param>
        /// <returns>True if Guid is id for a element in MetaDataCollection</returns>
        public bool Contains(Guid key)
        {
            return Dictionary.Contains(key);
        }

        /// <summary>
        /// Remove element with the specified Guid
        /// </summary>
        /// <param name="key">Guid for element to remove</param>
        public void Remove(Guid key)
        {
            Dictionary.Remove(key);
        }

        /// <summary>
        /// Checks that inserted value is of good content.
        /// Throws an exception if data is not allowed
        /// </summary>
        /// <param name="key">Must be a valid Guid</param>
        /// <param name="value">Must be a valid string</param>
        protected override void OnInsert(Object key, Object value)
        {
            // The key must be exactly System.Guid. A null key throws NullReferenceException here,
            // not ArgumentException.
            if (key.GetType() != Type.GetType("System.Guid"))
                throw new ArgumentException(Properties.Resources.KeyMustBeGuid, "key");

            // A null value fails the is-string test, so null can never be inserted.
            if (!(value is string))
                throw new ArgumentException(Properties.Resources.ValueMustBeString, "value");
        }

        /// <summary>
        /// Checks that removed value is of good content.
        /// Throws an exception if data is not allowed
        /// </summary>
        /// <param name="key">Must be a valid Guid</param>
        /// <param name="value">Not Used</param>
        protected override void OnRemove(Object key, Object value)
        {
            // Only the key is checked on removal, so any stored value can be removed.
            if (key.GetType() != Type.GetType("System.Guid"))
                throw new ArgumentException(Properties.Resources.KeyMustBeGuid, "key");
        }

        /// <summary>
        /// Checks that set value is of good content.
        /// Throws an exception if data is not allowed
        /// </summary>
        /// <param name="key">Must be a valid Guid</param>
        /// <param name="oldValue">Not Used</param>
        /// <param name="newValue">Must be a valid string</param>
        protected override void OnSet(Object key, Object oldValue, Object newValue)
        {
            if (key.GetType() != Type.GetType("System.Guid"))
                throw new ArgumentException(Properties.Resources.KeyMustBeGuid, "key");

            // Guards the indexer setter. Assigning null is rejected, and Remove must be used
            // instead.
            if (!(newValue is string))
                throw new ArgumentException(Properties.Resources.ValueMustBeString, "newValue");
        }

        /// <summary>
        /// Checks that validated value is of good content.
        /// Throws an exception if data is not allowed
        /// </summary>
        /// <param name="key">Must be a valid Guid</param>
        /// <param name="value">Must be a valid string</param>
        protected override void OnValidate(Object key, Object value)
        {
            // DictionaryBase calls this before insert and set as well, so the same rules are
            // checked twice on those paths.
            if (key.GetType() != Type.GetType("System.Guid"))
                throw new ArgumentException(Properties.Resources.KeyMustBeGuid, "key");

            if (!(value is string))
                throw new ArgumentException(Properties.Resources.ValueMustBeString, "value");
        }
    }
}
