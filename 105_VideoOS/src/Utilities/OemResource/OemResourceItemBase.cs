using System;
using System.Text;
using System.Xml;

namespace VideoOS.Utilities.OemResource
{
    /// <summary>
    /// Oem Item Base
    /// </summary>
    public abstract class OemResourceItemBase
    {
        /// <summary>
        /// Oem resource item Name
        /// </summary>
        protected string _name = "";

        /// <summary>
        /// Oem resource item Description
        /// </summary>
        protected string _description = "";

        /// <summary>
        /// Oem resource item Value
        /// </summary>
        protected byte[] _valueBytes = new byte[0];

        /// <summary>
        /// Oem resource item Locked
        /// </summary>
        protected bool _locked = false;

        /// <summary>
        /// Constructs default
        /// </summary>
        public OemResourceItemBase()
        {
        }

        /// <summary>
        /// Constructs Oem resource item from Xml node
        /// </summary>
        /// <param name="oemResourceItemNode">Xml node containing information</param>
        public OemResourceItemBase(XmlNode oemResourceItemNode)
        {
            // Name, Locked, Description and Value must all be present; a missing attribute or
            // element throws a NullReferenceException, and bad base64 or a non-boolean Locked
            // throws a FormatException.
            _name = oemResourceItemNode.Attributes["Name"].InnerText;
            _locked = Convert.ToBoolean(oemResourceItemNode.Attributes["Locked"].InnerText);
            
            XmlNode descriptionNode = oemResourceItemNode.SelectSingleNode("Description");
            // Description is stored as base64 of UTF-8 so any text survives XML escaping. The
            // value keeps the type's own byte encoding.
            _description = Encoding.UTF8.GetString(Convert.FromBase64String(descriptionNode.InnerText));
            
            XmlNode valueNode = oemResourceItemNode.SelectSingleNode("Value");
            _valueBytes = Convert.FromBase64String(valueNode.InnerText);
        }

        /// <summary>
        /// Name of the item
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// Whether resource item is locked
        /// </summary>
        public bool Locked
        {
            get { return _locked; }
            set { _locked = value; }
        }

        /// <summary>
        /// Description of the item
        /// </summary>
        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        /// <summary>
        /// String representation of the Resource Value Type (use this when generating Xml)
        /// </summary>
        public abstract string ResourceTypeString { get; }

        /// <summary>
        /// The actual Data of the resource (use this when returning Value as Object)
        /// </summary>
        public abstract object ResourceValueAsObject { get; set; }


        /// <summary>
        /// Serialize the object to XML data.
        /// </summary>
        /// <param name="xmlTextWriter">Destination</param>
        public virtual void Serialize(XmlTextWriter xmlTextWriter)
        {
            // Writes attributes before elements; the caller must already have opened the item
            // element, since attributes cannot follow child content.
            xmlTextWriter.WriteAttributeString("Type", ResourceTypeString);
            xmlTextWriter.WriteAttributeString("Name", _name);
            // Convert.ToString gives "True"/"False", which Convert.ToBoolean reads back in the
            // constructor.
            xmlTextWriter.WriteAttributeString("Locked", Convert.ToString(_locked));

            // Encoding
            xmlTextWriter.WriteElementString("Description", Convert.ToBase64String(Encoding.UTF8.GetBytes(_description)));

            // Data
            xmlTextWriter.WriteElementString("Value", Convert.ToBase64String(_valueBytes));
        }

        /// <summary>
        /// Generate resource item
        /// </summary>
        /// <param name="oemResourceItemNode">Read resource item from xxml node</param>
        /// <returns>Resolved resource item</returns>
        public static OemResourceItemBase GenerateResourceItem(XmlNode oemResourceItemNode)
        {
            OemResourceItemBase resourceItemBase = null;
            string typeName = oemResourceItemNode.Attributes["Type"].InnerText;
            // Throwaway instances supply the type strings. Image and Icon default instances hold
            // no data, so their strings are "Image" and "Icon" here; a node with any other Type
            // returns null.
            if (typeName == new OemResourceItemString().ResourceTypeString)
            {
                resourceItemBase = new OemResourceItemString(oemResourceItemNode);
            }
            else if (typeName == new OemResourceItemRichText().ResourceTypeString)
            {
                resourceItemBase = new OemResourceItemRichText(oemResourceItemNode);
            }
            else if (typeName == new OemResourceItemImage().ResourceTypeString)
            {
                resourceItemBase = new OemResourceItemImage(oemResourceItemNode);
            }
            else if (typeName == new OemResourceItemIcon().ResourceTypeString)
            {
                resourceItemBase = new OemResourceItemIcon(oemResourceItemNode);
            }
            else if (typeName == new OemResourceItemInteger().ResourceTypeString) {
                resourceItemBase = new OemResourceItemInteger(oemResourceItemNode);
            }
            return resourceItemBase;
        }
    }

    /// <summary>
    /// Oem resource item RichText
    /// </summary>
    public class OemResourceItemRichText : OemResourceItemBase
    {
        
        /// <summary>
        /// Constructs default
        /// </summary>
        public OemResourceItemRichText()
        {
        }

        /// <summary>
        /// Constructs Oem resource item RichText from Xml node
        /// </summary>
        /// <param name="oemResourceItemNode">Xml node containing information</param>
        public OemResourceItemRichText(XmlNode oemResourceItemNode):base(oemResourceItemNode)
        {
        }

        /// <summary>
        /// Resource value as string - RichText
        /// </summary>
        public string ResourceValue
        {
            // Stored as UTF-16 bytes, the same encoding as plain strings.
            get { return Encoding.Unicode.GetString(_valueBytes); }
            set { _valueBytes = Encoding.Unicode.GetBytes(value); }
        }

        /// <summary>
        /// Resource value as Object
        /// </summary>
        public override object ResourceValueAsObject
        {
            get { return ResourceValue; }
            set { ResourceValue = (string) value; }
        }

        /// <summary>
        /// String type name
        /// </summary>
        public override string ResourceTypeString
        {
            get { return "System.String (RTF)"; }
        }
    }
}
