/*
 * Models one named resource item of the package. Each item holds its value as raw bytes, and each
 * subclass converts those bytes to and from a typed value: UTF-8 text, a UTF-8 decimal integer,
 * UTF-16 rich text, a binary-serialized Bitmap, or ICO icon data. An item is read from and written
 * to a ResourceItem XML element with Type, Name and Locked attributes and Base64 Description and
 * Value child elements. GenerateResourceItem picks the subclass by matching the Type attribute
 * against each subclass's ResourceTypeString, and Serialize writes the same layout back.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Xml;

namespace VideoOS.Platform.License.OemResources
{
    /// <summary>
    /// The fields are protected so the subclasses' ResourceValue properties can read and write
    /// _valueBytes directly. Their empty defaults let a new item serialize without nulls.
    /// </summary>
    internal abstract class OemResourceItemBase
    {
        protected string _name = "";
        protected bool _locked = false;
        protected string _description = "";
        protected byte[] _valueBytes = Array.Empty<byte>();

        internal OemResourceItemBase()
        {

        }

        /// <summary>
        /// Expects Name and Locked attributes and Description and Value children. If any is absent,
        /// the indexer or SelectSingleNode gives null and the access throws NullReferenceException,
        /// which OemResourcePackage.LoadFromXml turns into a false result.
        /// </summary>
        internal OemResourceItemBase(XmlNode oemResourceItemNode)
        {
            _name = oemResourceItemNode.Attributes["Name"].InnerText;
            // Convert.ToBoolean accepts "True" or "False" in any letter case, which matches what
            // Serialize writes; any other text throws FormatException.
            _locked = Convert.ToBoolean(oemResourceItemNode.Attributes["Locked"].InnerText, CultureInfo.InvariantCulture);

            var descriptionNode = oemResourceItemNode.SelectSingleNode("Description");
            // The description is stored as Base64 of its UTF-8 bytes, so "Logo" is read from
            // "TG9nbw==".
            _description = Encoding.UTF8.GetString(Convert.FromBase64String(descriptionNode.InnerText));

            XmlNode valueNode = oemResourceItemNode.SelectSingleNode("Value");
            _valueBytes = Convert.FromBase64String(valueNode.InnerText);
        }

        internal string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        internal bool Locked
        {
            get { return _locked; }
            set { _locked = value; }
        }
        internal string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        /// <summary>
        /// Writes only attributes and child elements, so the caller must open the enclosing
        /// ResourceItem element before this call and close it afterwards, as GetOemPackageXml does.
        /// Attributes come first because XmlTextWriter cannot add attributes after element content.
        /// </summary>
        internal virtual void Serialize(XmlTextWriter xmlTextWriter)
        {
            xmlTextWriter.WriteAttributeString("Type", ResourceTypeString);
            xmlTextWriter.WriteAttributeString("Name", _name);
            xmlTextWriter.WriteAttributeString("Locked", Convert.ToString(_locked, CultureInfo.InvariantCulture));

            xmlTextWriter.WriteElementString("Description", Convert.ToBase64String(Encoding.UTF8.GetBytes(_description)));

            xmlTextWriter.WriteElementString("Value", Convert.ToBase64String(_valueBytes));
        }

        /// <summary>
        /// Builds a throwaway instance of each subclass only to read its ResourceTypeString, so the
        /// accepted Type texts are "System.String", "System.String (RTF)", "System.Drawing.Image",
        /// "System.Drawing.Icon" and "System.Int32". An unmatched Type returns null, which
        /// LoadFromXml skips; a missing Type attribute throws.
        /// </summary>
        internal static OemResourceItemBase GenerateResourceItem(XmlNode oemResourceItemNode)
        {
            OemResourceItemBase oemResourceItem = null;
            var typeString = oemResourceItemNode.Attributes["Type"].InnerText;
            if (typeString == new OemResourceItemString().ResourceTypeString)
                oemResourceItem = new OemResourceItemString(oemResourceItemNode);
            else if (typeString == new OemResourceItemRichText().ResourceTypeString)
                oemResourceItem = new OemResourceItemRichText(oemResourceItemNode);
            else if (typeString == new OemResourceItemImage().ResourceTypeString)
                oemResourceItem = new OemResourceItemImage(oemResourceItemNode);
            else if (typeString == new OemResourceItemIcon().ResourceTypeString)
                oemResourceItem = new OemResourceItemIcon(oemResourceItemNode);
            else if (typeString == new OemResourceItemInteger().ResourceTypeString)
                oemResourceItem = new OemResourceItemInteger(oemResourceItemNode);

            return oemResourceItem;
        }

        internal abstract object ResourceValueAsObject { get; set; }
        internal abstract string ResourceTypeString { get; }
    }

    internal class OemResourceItemString : OemResourceItemBase
    {
        public OemResourceItemString()
        {
        }

        internal OemResourceItemString(XmlNode oemResourceItemNode) : base(oemResourceItemNode)
        {
        }

        /// <summary>
        /// Plain text round-trips through UTF-8, and an empty string is stored as an empty byte
        /// array.
        /// </summary>
        internal string ResourceValue
        {
            get
            {
                return Encoding.UTF8.GetString(_valueBytes);
            }
            set
            {
                _valueBytes = Encoding.UTF8.GetBytes(value);
            }
        }
        internal override object ResourceValueAsObject
        {
            get
            {
                return ResourceValue;
            }
            set
            {
                ResourceValue = (string)value;
            }
        }
        internal override string ResourceTypeString { get { return typeof(string).ToString(); } }
    }

    internal class OemResourceItemInteger : OemResourceItemBase
    {
        internal OemResourceItemInteger()
        {
        }

        internal OemResourceItemInteger(XmlNode oemResourceItemNode) : base(oemResourceItemNode)
        {
        }

        /// <summary>
        /// Stored as invariant-culture decimal text, so -42 becomes the UTF-8 bytes of "-42". The
        /// getter throws FormatException if the bytes are not such text and OverflowException if
        /// the number is outside the Int32 range.
        /// </summary>
        internal int ResourceValue
        {
            get
            {
                return Convert.ToInt32(Encoding.UTF8.GetString(_valueBytes), CultureInfo.InvariantCulture);
            }
            set
            {
                var stringValue = Convert.ToString(value, CultureInfo.InvariantCulture);
                _valueBytes = Encoding.UTF8.GetBytes(stringValue);
            }
        }
        internal override object ResourceValueAsObject
        {
            get
            {
                return ResourceValue;
            }
            set
            {
                // Convert.ToInt32 accepts any IConvertible, such as a long or the string "42", not
                // only a boxed int; a null becomes 0.
                ResourceValue = Convert.ToInt32(value, CultureInfo.InvariantCulture);
            }
        }
        internal override string ResourceTypeString { get { return typeof(int).ToString(); } }
    }

    internal class OemResourceItemRichText : OemResourceItemBase
    {
        internal OemResourceItemRichText()
        {
        }

        internal OemResourceItemRichText(XmlNode oemResourceItemNode) : base(oemResourceItemNode)
        {
        }

        /// <summary>
        /// Unlike the plain string item, rich text is kept as UTF-16 (Encoding.Unicode) bytes, so
        /// the stored bytes of the two kinds differ even though both expose a string.
        /// </summary>
        internal string ResourceValue
        {
            get
            {
                return Encoding.Unicode.GetString(_valueBytes);
            }
            set
            {
                _valueBytes = Encoding.Unicode.GetBytes(value);
            }
        }
        
        internal override object ResourceValueAsObject
        {
            get
            {
                return ResourceValue;
            }
            set
            {
                ResourceValue = (string)value;
            }
        }
        internal override string ResourceTypeString { get { return "System.String (RTF)"; } }
    }

    internal class OemResourceItemImage : OemResourceItemBase
    {
        public OemResourceItemImage()
        {
        }

        internal OemResourceItemImage(XmlNode oemResourceItemNode) : base(oemResourceItemNode)
        {
        }

        /// <summary>
        /// The getter yields only a Bitmap, because its binder rejects every other type. The setter
        /// copies any Image into a new Bitmap before serializing, so its own output passes that
        /// check.
        /// </summary>
        internal Image ResourceValue
        {
            get
            {
                BinaryFormatter bFormatter = new BinaryFormatter();
                bFormatter.Binder = new BitmapOnlyBinder();
                MemoryStream ms = new MemoryStream(_valueBytes);
                object obj = bFormatter.Deserialize(ms);
                return (Bitmap)obj;
            }
            set
            {
                BinaryFormatter bFormatter = new BinaryFormatter();
                MemoryStream ms = new MemoryStream();
                Bitmap bitmap = new Bitmap(value);
                bFormatter.Serialize(ms, bitmap);
                _valueBytes = ms.ToArray();
            }
        }
        internal override object ResourceValueAsObject
        {
            get
            {
                return ResourceValue;
            }
            set
            {
                ResourceValue = (Image)value;
            }
        }
        internal override string ResourceTypeString { get { return typeof(Image).ToString(); } }

        /// <summary>
        /// BinaryFormatter calls this for the types named in the stream. It compares only the full
        /// type name, maps Bitmap and throws for any other name, which GetOemResource catches and
        /// turns into null.
        /// </summary>
        private sealed class BitmapOnlyBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                if (typeName == typeof(Bitmap).FullName)
                    return typeof(Bitmap);
                throw new SerializationException("Unexpected type in image resource");
            }
        }
    }

    internal class OemResourceItemIcon : OemResourceItemBase
    {
        internal OemResourceItemIcon()
        {
        }

        internal OemResourceItemIcon(XmlNode oemResourceItemNode) : base(oemResourceItemNode)
        {
        }

        /// <summary>
        /// Icons are kept as the ICO data that Icon.Save writes, and each read builds a new Icon
        /// from a stream over those bytes.
        /// </summary>
        internal Icon ResourceValue
        {
            get
            {
                return new Icon(new MemoryStream(_valueBytes));
            }
            set
            {
                var stream = new MemoryStream();
                value.Save(stream);
                _valueBytes = stream.ToArray();
            }
        }
        internal override object ResourceValueAsObject
        {
            get
            {
                return ResourceValue;
            }
            set
            {
                ResourceValue = (Icon)value;
            }
        }
        internal override string ResourceTypeString { get { return typeof(Icon).ToString(); } }
    }
}
