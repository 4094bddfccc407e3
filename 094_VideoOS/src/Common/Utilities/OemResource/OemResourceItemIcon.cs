using System;
using System.Xml;
using System.Drawing;
using System.IO;

namespace VideoOS.Common.Utilities.OemResource
{
    /// <summary>
    /// Oem resource item Icon
    /// </summary>
    public class OemResourceItemIcon : OemResourceItemBase
    {
        /// <summary>
        /// Constructs default
        /// </summary>
        public OemResourceItemIcon()
        {
        }

        /// <summary>
        /// Constructs Oem resource item Icon from Xml node
        /// </summary>
        /// <param name="oemResourceItemNode">Xml node containing information</param>
        public OemResourceItemIcon(XmlNode oemResourceItemNode):base(oemResourceItemNode)
        {
        }

        /// <summary>
        /// Resource value as Icon
        /// </summary>
        public Icon ResourceValue
        {
            get 
            {
                if (_valueBytes == null)
                    return null;
                // The stream is left open because the icon may read from it after construction.
                return new Icon(new MemoryStream(_valueBytes)); 
            }
            set 
            {
                if (value == null)
                    _valueBytes = null;
                else
                {
                    MemoryStream dataStream = new MemoryStream();
                    value.Save(dataStream);
                    _valueBytes = dataStream.ToArray();
                }
            }
        }

        /// <summary>
        /// Resource value as Object
        /// </summary>
        public override object ResourceValueAsObject
        {
            get { return ResourceValue; }
            set { ResourceValue = (Icon)value; }
        }

        /// <summary>
        /// String type name
        /// </summary>
        public override string ResourceTypeString
        {
            get 
            {
                // As with images, a non-empty value turns the type string into a byte count that
                // GenerateResourceItem will not match when reading back.
                if (ResourceValue == null)
                    return "Icon";
                else
                {
                    MemoryStream s = new MemoryStream();
                    ResourceValue.Save(s);
                    return s.ToArray().Length + " bytes";
                }
            }
        }

    }
}
