using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Security;
using System.Xml;
using System.Xml.Serialization;

namespace VideoOS.Common.SharedComponent.Data.ViewLayout
{
    /// <summary>
    /// A view layout as the management side stores it: its type, its tiles and its icon (PNG bytes
    /// in the XML).
    /// </summary>
    [Serializable]
    public class ViewLayout
    {
        [XmlAttribute("ViewLayoutType", DataType = "string")]
        public string ViewLayoutType { get; set; }

        [XmlAttribute("Id")]
        public Guid Id { get; set; }

        [XmlIgnore]
        public Bitmap Icon { get; set; }

        [XmlElement("ViewLayoutIcon", typeof(byte[]), DataType = "base64Binary")]
        public byte[] BinaryIcon
        {
            get
            {
                if (Icon == null)
                {
                    return new byte[] { };
                }
                using (var stream = new MemoryStream())
                {
                    Icon.Save(stream, ImageFormat.Png);
                    return stream.ToArray();
                }
            }
            // Bytes that are no picture leave the icon null.
            set
            {
                Bitmap icon = null;
                try
                {
                    icon = new Bitmap(new MemoryStream(value));
                }
                catch (Exception)
                {
                }
                Icon = icon;
            }
        }

        public List<ViewItem> ViewItems { get; set; }

        /// <summary>
        /// The layout's XML, escaped to stand as an XML attribute's value.
        /// </summary>
        public string GetViewLayout()
        {
            var settings = new XmlWriterSettings { OmitXmlDeclaration = true };
            var namespaces = new XmlSerializerNamespaces();
            namespaces.Add(string.Empty, string.Empty);
            using (var text = new StringWriter())
            {
                using (XmlWriter writer = XmlWriter.Create(text, settings))
                {
                    new XmlSerializer(typeof(ViewLayout)).Serialize(writer, this, namespaces);
                }
                return SecurityElement.Escape(text.ToString());
            }
        }

        /// <summary>
        /// Whether the other layout has the same tiles, in the same order.
        /// </summary>
        public bool IsSameLayout(ViewLayout viewLayout)
        {
            if (viewLayout == null || viewLayout.ViewItems.Count != ViewItems.Count)
            {
                return false;
            }
            for (int i = 0; i < ViewItems.Count; i++)
            {
                if (ViewItems[i].Position != viewLayout.ViewItems[i].Position || ViewItems[i].Size != viewLayout.ViewItems[i].Size)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
