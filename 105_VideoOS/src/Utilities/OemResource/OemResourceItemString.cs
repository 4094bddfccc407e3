using System.Text;
using System.Xml;

namespace VideoOS.Utilities.OemResource
{
    /// <summary>
    /// OEM Resource Item based on <see cref="string"/>
    /// </summary>
    public partial class OemResourceItemString : OemResourceItemBase
    {
        /// <summary>
        /// Identifier string for resource type
        /// </summary>
        public const string ResourceTypeStringConst = "System.String";

        /// <summary>
        /// Initializes a new instance of the <see cref="OemResourceItemString"/> class.
        /// </summary>
        public OemResourceItemString()
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="OemResourceItemString"/> class with given node data.
        /// </summary>
        /// <param name="oemResourceItemNode">XML node defining resource item</param>
        public OemResourceItemString(XmlNode oemResourceItemNode)
            : base(oemResourceItemNode)
        {}

        /// <summary>
        /// The string value of the resource
        /// </summary>
        public string ResourceValue
        {
            get
            {
                // Plain strings are stored as UTF-8, unlike rich text, which is kept as UTF-16.
                return Encoding.UTF8.GetString(_valueBytes);
            }
            set
            {
                // A null value throws ArgumentNullException from GetBytes, so an empty string is
                // the only way to store "no text".
                _valueBytes = Encoding.UTF8.GetBytes(value);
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
                ResourceValue = (string)value;
            }
        }

        /// <summary>
        /// String describing the type of object - System.String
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
