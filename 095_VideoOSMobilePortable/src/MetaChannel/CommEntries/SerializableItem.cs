/*
 * Defines the generic tree node used by the serializers, with XML and JSON mappings. Each node has
 * an id, a name, a type, a folder flag, a string property bag and a list of children. The property
 * bag writes its entries as XML attributes of one element and reads them back through a factory
 * that builds keys and values from attribute text. The item type is kept twice, as text in Type
 * and as the enum from GetItemType, and each setter updates both.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

using Newtonsoft.Json;

using VideoOS.Mobile.Portable.Utilities;

namespace VideoOS.Mobile.Portable.MetaChannel.CommEntries
{
    /// <summary>
    /// Properites of the item
    /// </summary>
    public class SerializableProperties<TKey, TValue, TFactory> : Dictionary<TKey, TValue>, IXmlSerializable 
    where TFactory:IKeyValueFactory<TKey, TValue>,new()
    {
       /// <summary>
       /// One factory per closed generic type, shared by every bag of that type; the new()
       /// constraint lets it be built here.
       /// </summary>
       private static readonly TFactory Factory = new TFactory();

        #region IXmlSerializable

        public XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Every attribute of the current element becomes one entry; any content inside the element
        /// is skipped and not read.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {

            for (var i = 0; i < reader.AttributeCount; i++)
            {
                reader.MoveToAttribute(i);
                var key = Factory.CreateKey(reader.Name);
                var value = Factory.CreateValue(reader.Value);
                Add(key, value);
            }
            // Returns the reader to the element and moves past it so the caller continues with the next node.
            reader.MoveToElement();
            reader.Skip();
        }

        public void WriteXml(XmlWriter writer)
        {
            foreach (var keyValue in this)
            {
                // Entries with a null key or value are not written, so they are lost in a write
                // and read round trip.
                if (keyValue.Key != null && keyValue.Value != null)
                {
                    writer.WriteAttributeString(keyValue.Key.ToString(), keyValue.Value.ToString());
                }
            }
        }

        #endregion
    }

    /// <summary>
    /// Serializable Item entry
    /// </summary>
    public class SerializableItem
    {
        #region Item Fileds
        private SerializableItemTypes _itemType;

        private bool _isFolder;

        private string _type;

        [XmlAttribute("Id")]
        [JsonProperty("Id")]
        public Guid Id { get; set; }
        [XmlAttribute("Name")]
        [JsonProperty("Name")]
        public string Name { get; set; }
        [XmlAttribute("Type")]
        [JsonProperty("Type")]
        public string Type 
        {
            get { return _type; }
            set
            {
                _type = value;
                // Parses the new text into the enum, so reading Type sets _itemType as well.
                _itemType = EnumsHelper.EnumConverter<SerializableItemTypes>(Type);
            }

        }
        [XmlAttribute("Folder")]
        public string Folder
        {
            // Yields null when not a folder, so XmlSerializer writes no Folder attribute. On input
            // only "Yes", in any case, counts as true; "No" or any other text reads as false.
            get { return _isFolder ? "Yes" : null; }
            set { _isFolder = "Yes".Equals(value, StringComparison.CurrentCultureIgnoreCase); }
        }

        /// <summary>
        /// Left out of XML because Folder carries the same flag there.
        /// </summary>
        [XmlIgnore]
        public bool IsFolder
        {
            get { return _isFolder; }
            set { _isFolder = value; }
        }

        public SerializableItemTypes GetItemType() { return _itemType; }

        /// <summary>
        /// Sets the enum and its description text together, so Type and GetItemType stay in step.
        /// </summary>
        public void SetItemType(SerializableItemTypes itemType)
        {
            _itemType = itemType;
            _type = EnumsHelper.GetDescription(itemType);
        }

        [XmlElement("Properties")]
        [JsonProperty("Properties")]
        public SerializableProperties<string, string, StringStringFactory> Properties { get; set; }
        [XmlArray("Items"), XmlArrayItem("Item")]
        [JsonProperty("Items")]
        public List<SerializableItem> Children { get; set; }

        #endregion

        /// <summary>
        /// Default constructor
        /// </summary>
        public SerializableItem()
        {
            // Both collections start non-null, so the serializers can call Add on a new item
            // without checks.
            Children = new List<SerializableItem>();
            Properties = new SerializableProperties<string, string, StringStringFactory>();
        }

        /// <summary>
        /// Constructor with item type
        /// </summary>
        /// <param name="type">type of the item</param>
        public SerializableItem(SerializableItemTypes type)
        {
            Children = new List<SerializableItem>();
            Properties = new SerializableProperties<string, string, StringStringFactory>();
            _itemType = type;
            _type = EnumsHelper.GetDescription(type);
        }
    }
}
