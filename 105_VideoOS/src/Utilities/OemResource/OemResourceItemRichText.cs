using System.Text;
using System.Xml;

namespace VideoOS.Utilities.OemResource
{
    /// <summary>
    /// OEM Resource Item based on <see cref="string"/>
    /// </summary>
    public class OemResourceItemRichText : OemResourceItemBase
    {
        /// <summary>
        /// Identifier string for resource type
        /// </summary>
        public const string ResourceTypeStringConst = "System.String (RTF)";

        /// <summary>
        /// Initializes a new instance of the <see cref="OemResourceItemRichText"/> class.
        /// </summary>
        public OemResourceItemRichText()
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="OemResourceItemRichText"/> class with given node data.
        /// </summary>
        /// <param name="oemResourceItemNode">XML node defining resource item</param>
        public OemResourceItemRichText(XmlNode oemResourceItemNode)
            : base(oemResourceItemNode)
        {}

        /// <summary>
        /// The string value of the resource
        /// </summary>
        public string ResourceValue
        {
            get
            {
                // Rich text is stored as UTF-16 (Encoding.Unicode), unlike plain strings, which
                // use UTF-8; swapping the encodings would corrupt existing packages.
                return Encoding.Unicode.GetString(_valueBytes);
            }
            set
            {
                // A null value throws ArgumentNullException from GetBytes.
                _valueBytes = Encoding.Unicode.GetBytes(value);
            }
        }


        /// <summary>
        /// The value of the resource item - a <see cref="string"/>
        /// </summary>
        public override object ResourceValueAsObject
        {
            get
            {
                return ResourceValue;
            }
            set
            {
                // A value that is not a string throws InvalidCastException; null passes the cast
                // and then fails in the setter.
                ResourceValue = (string)value;
            }
        }

        /// <summary>
        /// String describing the type of object - System.String (RTF)
        /// </summary>
        public override string ResourceTypeString
        {
            get
            {
                return ResourceTypeStringConst;
            }
        }
    }
}
