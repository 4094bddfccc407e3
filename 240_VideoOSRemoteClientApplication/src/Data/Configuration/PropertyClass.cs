using System.Collections;
using System.Xml;

namespace VideoOS.RemoteClient.Application.Data.Configuration
{
    /// <summary>
    /// Base class for XmlNodeBased objects that wishes to implement a Key-Value based properties.
    /// Implement custom overloads of SetProperty and GetProperty if you require typed properties.
    /// </summary>
    public abstract partial class PropertyClass
    {
        /// <summary>
        /// Properties collection.
        /// </summary>
        protected SortedList _properties = new SortedList();

        /// <summary>
        /// Temporary properties collection.
        /// </summary>
        protected SortedList _temporaryProperties = new SortedList();

        /// <summary>
        /// Constructor. Initializes the class.
        /// </summary>
        public PropertyClass()
        {
        }

        /// <summary>
        /// Constructor. Initializes the class based on a provided XmlNode.
        /// </summary>
        /// <param name="xmlNode">XmlNode that defines the object.</param>
        internal PropertyClass(XmlNode xmlNode)
        {
            Deserialize(xmlNode);
        }

        /// <summary>
        /// Update the object based on a provided XmlNode (the client's form: all items, not forced).
        /// </summary>
        /// <param name="xmlNode">XmlNode that describes the object.</param>
        internal virtual void Update(XmlNode xmlNode)
        {
            Update(xmlNode, null, false);
        }

        /// <summary>
        /// Update the object based on a provided XmlNode.
        /// </summary>
        /// <param name="xmlNode">XmlNode that describes the object.</param>
        /// <param name="idUpdateForChanges">List of Id to update, use <value>null</value> to update all items.</param>
        /// <param name="force">If set to <c>true</c> force the update even if XmlNodes are identical.</param>
        internal virtual bool Update(XmlNode xmlNode, System.Collections.Generic.List<System.Guid> idUpdateForChanges, bool force)
        {
            // Update compares the incoming "properties" element against the current set and then
            // replaces the whole set with it. Both the id list and force are ignored at this
            // level.
            bool changes = false;
            XmlNode properties = xmlNode.SelectSingleNode("properties");

            int numProps = 0;
            // A missing "properties" child counts as no properties. Throws if any child lacks a name or
            // value attribute. Unlike Deserialize, comment and text children are not skipped here.
            if (properties != null)
            foreach (XmlNode property in properties)
            {
                numProps++;
                if (_properties.ContainsKey(property.Attributes["name"].InnerText))
                {
                    string value = _properties[property.Attributes["name"].InnerText] as string;
                    string serverValue = property.Attributes["value"].InnerText;
                    if (value != serverValue)
                        changes = true;
                }
                else
                    changes = true;
            }

            // Catches keys that were removed. For example, three stored keys against two incoming
            // ones counts as a change even when both incoming values match.
            if (numProps != _properties.Count)
                changes = true;

            // The content is replaced only after the comparison, so the return value describes the
            // difference from the previous state.
            _properties.Clear();
            if (properties != null)
            foreach (XmlNode property in properties)
            {
                _properties.Add(property.Attributes["name"].InnerText, property.Attributes["value"].InnerText);
            }
            return changes;
        }

        /// <summary>
        /// The check runs one way only. Keys present only in the other object are not looked at, so
        /// a subset compares as equal.
        /// </summary>
        protected internal virtual bool CompareContent(PropertyClass property)
        {
            foreach (string key in _properties.Keys)
            {
                if (property._properties.ContainsKey(key))
                {
                    // Equals is called on the other object's value, so a null stored there throws
                    // NullReferenceException.
                    if (property._properties[key].Equals(_properties[key])) continue;
                    return false;
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Sets a property Key to a specified value. If the Key doesnt exist it will be added.
        /// </summary>
        /// <param name="key">Key to set value for.</param>
        /// <param name="value">Value of specified Key.</param>
        public virtual void SetProperty(string key, string value)
        {
            if (_properties.Contains(key))
                _properties[key] = value;
            else
                _properties.Add(key, value);
        }

        /// <summary>
        /// Gets a specific property by its Key.
        /// </summary>
        /// <param name="key">Key identifying the property value.</param>
        /// <returns>Value stored for the specified Key. Returns <value>null</value> if Key doesnt exist.</returns>
        public string GetProperty(string key)
        {
            // SortedList returns null for a missing key. The cast throws if a non-string value was
            // stored under that key.
            return (string)_properties[key];
        }

        /// <summary>
        /// Gets a list of all property keys
        /// </summary>
        /// <returns>A list of all property keys.</returns>
        public System.Collections.Generic.List<string> GetPropertyKeys()
        {
            var retKeys = new System.Collections.Generic.List<string>();
            foreach (string key in _properties.Keys)
            {
                retKeys.Add(key);
            }
            return retKeys;
        }

        
        /// <summary>
        /// Sets a temporary property Key to a specified value. If the Key doesnt exist it will be added.
        /// The value has to be an invidual object. This is used by ViewItems when parsing their ViewItem node
        /// to store the generated Xml document for quick future access.
        /// </summary>
        /// <param name="key">Key to set value for.</param>
        /// <param name="value">Value of specified Key.</param>
        public void SetTemporaryProperty(string key, object value)
        {
            if (_temporaryProperties.Contains(key))
                _temporaryProperties[key] = value;
            else
                _temporaryProperties.Add(key, value);
        }

        /// <summary>
        /// Gets a temporary specific property by its Key.
        /// </summary>
        /// <param name="key">Key identifying the temporary property value.</param>
        /// <returns>Object stored for the specified Key. Returns <value>null</value> if Key doesnt exist.</returns>
        public object GetTemporaryProperty(string key)
        {
            return _temporaryProperties[key];
        }

        /// <summary>
        /// De-serializes the PropertyClass object from an XmlNode
        /// </summary>
        /// <param name="xmlNode">XmlNode describing the PropertyClass.</param>
        public virtual void Deserialize(XmlNode xmlNode)
        {
            // Deserialize merges into the existing properties without clearing them first. A
            // missing "properties" element leaves the object unchanged.
            XmlNode properties = xmlNode.SelectSingleNode("properties");
            if (properties != null)
            {
                foreach (XmlNode property in properties)
                {
                    // Only element nodes are read, which skips comments and whitespace inside
                    // "properties".
                    if (property.NodeType == XmlNodeType.Element)
                        _properties[property.Attributes["name"].InnerText] = property.Attributes["value"].InnerText;
                }
            }
        }
    }
}
