using System.Linq;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Calbevia.AxWrapper.ImageServer
{
    /// <summary>
    /// One status entry stored entirely in attributes of an empty statusitem element.
    /// </summary>
    [DataContract(Name = "statusitem")]
    public class StatusItem
        : IXmlSerializable, IExtensibleDataObject
    {
        public static class AttributeNames
        {
            public const string Id = "id";
            public const string Value = "value";
            public const string Description = "description";
        }

        [DataMember(Name = "id", Order = 0)]
        public int Id { get; set; }

        [DataMember(Name = "value", Order = 1)]
        public string Value { get; set; }

        [DataMember(Name = "description", Order = 2)]
        public string Description { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>This method is reserved and should not be used. When implementing the IXmlSerializable interface, you should return null (Nothing in Visual Basic) from this method, and instead, if specifying a custom schema is required, apply the XmlSchemaProviderAttribute to the class.</summary>
        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            // Moves back from any attribute to the element so the attribute lookups and
            // ReadStartElement work from there.
            reader.MoveToElement();
            // Value and Description are null when their attributes are missing.
            this.Id = XmlHelper.ReadInt32Attribute(reader, AttributeNames.Id);
            this.Value = reader.GetAttribute(AttributeNames.Value);
            this.Description = reader.GetAttribute(AttributeNames.Description);

            // Read the start tag of the element.
            reader.ReadStartElement();
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("statusitem");

            writer.WriteAttributeString(AttributeNames.Id, this.Id.ToString());
            writer.WriteAttributeString(AttributeNames.Value, this.Value);
            writer.WriteAttributeString(AttributeNames.Description, this.Description);

            writer.WriteEndElement();
        }
    }
}
