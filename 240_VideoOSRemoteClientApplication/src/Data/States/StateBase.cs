/*
 * Base for saved UI states. Subclasses write themselves to XML in Serialize and read themselves
 * back in Deserialize. SerializeToString wraps that output in a root element and returns it as a
 * string, and DeserializeFromString hands the parsed root node back to Deserialize. IsDirty
 * records whether anything changed; subclasses set it directly or through SetProperty.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;

namespace VideoOS.RemoteClient.Application.Data.States
{
    public abstract class StateBase : ICloneable
    {
        protected StateTypes _stateType;

        internal abstract SerializedType SerializedType { get; }

        public abstract void Serialize(XmlWriter writer, bool includePropertiesNotPersistedBetweenSessions);

        public abstract void Deserialize(XmlNode xmlNode);

        internal abstract void LoadOfflineDefaults();

        public abstract object Clone();

        public virtual bool IsDirty { get; set; }

        public StateTypes StateType
        {
            get
            {
                return _stateType;
            }
        }

        public StateBase(StateTypes stateType)
        {
            _stateType = stateType;
        }

        protected bool TryGetAttributeValue(XmlNode xmlNode, string attributeName, out string attributeValue)
        {
            attributeValue = null;
            // Returns false with a null value when the node has no attribute collection or lacks
            // the attribute.
            if (xmlNode.Attributes?[attributeName] == null)
            {
                return false;
            }

            attributeValue = xmlNode.Attributes?[attributeName].InnerText;
            return true;
        }

        protected void SetProperty<T>(ref T propertyReference, T theValue)
        {
            // The static object.Equals handles nulls, so null to null counts as unchanged and does
            // not mark the state dirty.
            if (Equals(propertyReference, theValue))
            {
                return;
            }

            propertyReference = theValue;
            IsDirty = true;
        }

        public string SerializeToString(bool includePropertiesNotPersistedBetweenSessions)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                // Writes UTF-8, and WriteStartDocument(true) marks the declaration standalone.
                XmlTextWriter writer = new XmlTextWriter(stream, Encoding.UTF8);
                writer.WriteStartDocument(true);
                writer.WriteStartElement("root");
                Serialize(writer, includePropertiesNotPersistedBetweenSessions);
                writer.WriteEndElement();
                writer.WriteEndDocument();
                writer.Flush();
                // The stream is rewound so XmlDocument reads from the start of what was just
                // written.
                stream.Position = 0L;
                XmlDocument document = new XmlDocument();
                document.Load(stream);
                // The result is XmlDocument's re-serialization of the written XML, declaration
                // included.
                return document.OuterXml;
            }
        }

        public void DeserializeFromString(string state)
        {
            try
            {
                XmlDocument document = new XmlDocument();
                // Malformed text raises an XmlException, which is swallowed, so the state stays
                // unchanged.
                document.LoadXml(state);
                // Text without a root element passes null to Deserialize, which must then tolerate
                // a null node.
                XmlNode rootNode = document.SelectSingleNode("root");
                Deserialize(rootNode);
            }
            catch (XmlException)
            {
            }
        }
    }
}
