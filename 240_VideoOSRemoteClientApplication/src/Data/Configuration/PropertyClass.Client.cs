using System.Xml;
using VideoOS.RemoteClient.Application.Data.Offline;

namespace VideoOS.RemoteClient.Application.Data.Configuration
{
    /// <summary>
    /// The client's part of PropertyClass: writing the properties and tracking changes (the event server compiles
    /// PropertyClass.cs alone).
    /// </summary>
    public abstract partial class PropertyClass
    {
        private bool _isDirty;

        /// <summary>
        /// True when the object has changed since it was last saved; it stays false where <see cref="IsDirtySupported"/> is false.
        /// </summary>
        public bool IsDirty
        {
            get { return _isDirty; }
            set { _isDirty = value && IsDirtySupported; }
        }

        /// <summary>
        /// Whether the object keeps track of its changes.
        /// </summary>
        protected virtual bool IsDirtySupported
        {
            get { return false; }
        }

        public void ResetDirty()
        {
            _isDirty = false;
        }

        /// <summary>
        /// Writes the properties as &lt;properties&gt;&lt;property name="..." value="..."/&gt;...&lt;/properties&gt;, the shape
        /// that Deserialize and Update read.
        /// </summary>
        public virtual void Serialize(XmlTextWriter xmlTextWriter, OfflineSerializationData offlineSerializationData)
        {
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
    }
}
