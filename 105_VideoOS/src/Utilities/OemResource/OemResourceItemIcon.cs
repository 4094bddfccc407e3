using System.Drawing;
using System.IO;
using System.Xml;

namespace VideoOS.Utilities.OemResource
{
    /// <summary>
    /// OEM Resource Item based on <see cref="Icon"/>
    /// </summary>
    public partial class OemResourceItemIcon : OemResourceItemBase
    {
        /// <summary>
        /// Identifier string for resource type
        /// </summary>
        public const string ResourceTypeStringConst = "System.Drawing.Icon";

        /// <summary>
        /// Initializes a new instance of the <see cref="OemResourceItemIcon"/> class.
        /// </summary>
        public OemResourceItemIcon()
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="OemResourceItemIcon"/> class with given node data.
        /// </summary>
        /// <param name="oemResourceItemNode">XML node defining resource item</param>
        public OemResourceItemIcon(XmlNode oemResourceItemNode)
            : base(oemResourceItemNode)
        {}

        /// <summary>
        /// The icon value of the resource
        /// </summary>
        public Icon ResourceValue
        {
            get
            {
                // Each read decodes a new Icon from the stored bytes; the caller owns it and
                // should dispose it.
                return new Icon(new MemoryStream(_valueBytes));
            }
            set
            {
                using (var stream = new MemoryStream())
                {
                    // Icon.Save writes the icon in ICO format, and those bytes are what gets
                    // stored and serialized.
                    value.Save(stream);
                    _valueBytes = stream.ToArray();
                }
            }
        }


        /// <summary>
        /// The value of the resource item - a <see cref="Icon"/>
        /// </summary>
        public override object ResourceValueAsObject
        {
            get
            {
                return ResourceValue;
            }
            set
            {
                // A non-Icon value throws InvalidCastException, and null throws when Save is
                // called on it.
                ResourceValue = (Icon)value;
            }
        }

        /// <summary>
        /// String describing the type of object - System.Drawing.Icon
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
