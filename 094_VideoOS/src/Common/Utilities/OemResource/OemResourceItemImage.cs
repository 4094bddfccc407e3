using System;
using System.Xml;
using System.Drawing;
using System.IO;

namespace VideoOS.Common.Utilities.OemResource
{
    /// <summary>
    /// Oem resource item Image
    /// </summary>
    public class OemResourceItemImage : OemResourceItemBase
    {
        /// <summary>
        /// Constructs default
        /// </summary>
        public OemResourceItemImage()
        {
        }

        /// <summary>
        /// Constructs Oem resource item Image from Xml node
        /// </summary>
        /// <param name="oemResourceItemNode">Xml node containing information</param>
        public OemResourceItemImage(XmlNode oemResourceItemNode):base(oemResourceItemNode)
        {
        }

        /// <summary>
        /// Resource value as Image
        /// </summary>
        public Image ResourceValue
        {
            get 
            {
                // Also returns null for the empty default array? No: only a null array gives null.
                // An empty array reaches ConvertFrom and fails.
                if (_valueBytes == null)
                    return null;
                ImageConverter converter = new ImageConverter();
                return (Image) converter.ConvertFrom(_valueBytes);
            }
            set 
            { 
                if (value == null)
                    _valueBytes = null;
                else
                {
                    ImageConverter converter = new ImageConverter();
                    _valueBytes = (byte[]) converter.ConvertTo(value, typeof (byte[]));
                }
            }
        }

        /// <summary>
        /// Resource value as Object
        /// </summary>
        public override object ResourceValueAsObject
        {
            get { return ResourceValue; }
            set { ResourceValue = (Image)value; }
        }

        /// <summary>
        /// String type name
        /// </summary>
        public override string ResourceTypeString
        {
            get 
                {
                // With a value, the type string becomes a byte count, which no longer matches
                // "Image" in GenerateResourceItem, so a serialised item with data is not
                // recognised when read back.
                if (ResourceValue == null)
                    return "Image";
                else
                {
                   ImageConverter converter = new ImageConverter();
                   MemoryStream s = (MemoryStream) converter.ConvertTo(ResourceValue, typeof (MemoryStream));
                   return s.ToArray().Length + " bytes";
                }
                }
        }

    }
}
