/*
 * Holds a view layout as a serializable data object: a type string and an Id written as XML
 * attributes, a list of item positions and sizes, and an icon. The icon is kept as a Bitmap for
 * use in code and crosses XML serialization only through BinaryIcon, which converts it to and from
 * bytes.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace VideoOS.RemoteClient.Data.ViewLayout
{
    [Serializable]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable")]
    public class ViewLayout
    {
        private string _viewLayoutType;
        private Guid _id;
        private List<ViewItem> _viewItems;

        [XmlAttribute("ViewLayoutType", DataType = "string")]
        public string ViewLayoutType
        {
            get { return _viewLayoutType; }
            set { _viewLayoutType = value; }
        }

        [XmlAttribute("Id")]
        public Guid Id
        {
            get { return _id; }
            set { _id = value; }
        }

        private System.Drawing.Bitmap _icon;
        /// <summary>
        /// Kept out of the XML; BinaryIcon carries the same image.
        /// </summary>
        [XmlIgnore()]
        public System.Drawing.Bitmap Icon
        {
        	get { return _icon; }
        	set { _icon = value; }
        }

        /// <summary>
        /// Serialized form of Icon used for WebService calls
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope")]
        [System.Xml.Serialization.XmlElement("ViewLayoutIcon", typeof(byte[]), DataType = "base64Binary")]
        public byte[] BinaryIcon
        {
        	get
        	{
                // Uses the registered TypeConverter for Bitmap to turn the current icon into a
                // byte array, which the serializer then writes as base64.
                System.ComponentModel.TypeConverter bitmapConverter = System.ComponentModel.TypeDescriptor.GetConverter(typeof(System.Drawing.Bitmap));

                return (byte[])bitmapConverter.ConvertTo(_icon, typeof(byte[]));
            }
        	set
        	{
                // Decodes the bytes into a new Bitmap that replaces the icon. The MemoryStream is
                // left open, because GDI+ expects the source stream to live as long as the Bitmap.
                _icon = new System.Drawing.Bitmap(new System.IO.MemoryStream(value));
            }
        }

        public List<ViewItem> ViewItems
        {
            get { return _viewItems; }
            set { _viewItems = value; }
        }
    }

    [Serializable]
    public class ViewItem
    {
        System.Drawing.Point _position;
        System.Drawing.Size _size;

        public System.Drawing.Point Position
        {
            get { return _position; }
            set { _position = value; }
        }

        public System.Drawing.Size Size
        {
            get { return _size; }
            set { _size = value; }
        }
    }
}
