/*
 * A view layout: a layout type string, an Id, a WPF icon and a list of ViewItems. For XML, the
 * type and Id are written as attributes. The BitmapSource icon is skipped and instead stored as
 * PNG bytes in a base64 ViewLayoutIcon element through BinaryIcon, which encodes when read and
 * decodes when written. [NonSerialized] also keeps the icon out of binary serialization.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Media.Imaging;
using System.Xml.Serialization;
using VideoOS.RemoteClient.UI.Common.WPF.Utils.Converters;

namespace VideoOS.RemoteClient.Data.ViewLayout
{
    [Serializable]
    public class ViewLayout
    {
        [NonSerialized]
        private BitmapSource _icon;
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

        [XmlIgnore]
        public BitmapSource Icon
        {
            get { return _icon; }
            set { _icon = value; }
        }

        [XmlElement("ViewLayoutIcon", typeof(byte[]), DataType = "base64Binary")]
        public byte[] BinaryIcon
        {
            get
            {
                try
                {
                    // The icon is written as a single PNG frame. Any exception during encoding
                    // yields an empty array instead of propagating.
                    PngBitmapEncoder encoder = new PngBitmapEncoder();
                    encoder.Frames.Add(BitmapFrame.Create(_icon));
                    using (MemoryStream ms = new MemoryStream())
                    {
                        encoder.Save(ms);
                        ms.Seek(0, SeekOrigin.Begin);
                        return ms.ToArray();
                    }
                }
                catch
                {
                    return new byte[0];
                }
            }
            set
            {
                // If decoding fails for any reason, including a null value, which makes the
                // MemoryStream constructor throw, the icon becomes null and replaces any earlier
                // one.
                BitmapSource icon = null;
                try
                {
                    using (var memory = new MemoryStream(value))
                    {
                        icon = BitmapConverter.BitmapSourceFromStream(memory);
                    }
                }
                catch
                {
                }

                _icon = icon;
            }
        }

        /// <summary>
        /// Not initialized, so it is null until assigned or filled by deserialization.
        /// </summary>
        public List<ViewItem> ViewItems
        {
            get { return _viewItems; }
            set { _viewItems = value; }
        }
    }
}
