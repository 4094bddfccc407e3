using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Media.Imaging;
using System.Xml.Serialization;
using VideoOS.UI.Common.WPF.Utils.Converters;

namespace VideoOS.RemoteClient.Data.ViewLayout
{
    /// <summary>
    /// A layout definition whose icon travels through XML as base64 PNG bytes in BinaryIcon rather
    /// than as a bitmap.
    /// </summary>
    [Serializable]
    public class ViewLayout
    {
        private string _viewLayoutType;

        [XmlAttribute("ViewLayoutType", DataType = "string")]
        public string ViewLayoutType
        {
            get => _viewLayoutType;
            set => _viewLayoutType = value;
        }

        private Guid _id;

        [XmlAttribute("Id")]
        public Guid Id
        {
            get => _id;
            set => _id = value;
        }

        /// <summary>
        /// Icon of the views depends on the current Theme. You want to load icon once to memory
        /// when service it initialized.  
        /// </summary>
        [NonSerialized]
        private BitmapSource _icon;

        /// <summary>
        /// Icon of the views depends on the current Theme. You want to load icon once to memory
        /// when service it initialized. 
        /// </summary>
        [XmlIgnore]
        public BitmapSource Icon
        {
            get => _icon;
            set => _icon = value;
        }

        /// <summary>
        /// Icon of the views depends on the current Theme. You want to load icon once to memory
        /// when service it initialized. Serializable.
        /// Converted to PNG on the fly 
        /// </summary>
        /// XML.Serialization for Icon : use this instead of Icon member
        [XmlElement("ViewLayoutIcon", typeof(byte[]), DataType = "base64Binary")]
        public byte[] BinaryIcon
        {
            get
            {
                try
                {
                    var encoder = new System.Windows.Media.Imaging.PngBitmapEncoder();
                    encoder.Frames.Add(BitmapFrame.Create(_icon));
                    using (var temp = new MemoryStream())
                    {
                        encoder.Save(temp);
                        temp.Seek(0, SeekOrigin.Begin);
                        return temp.ToArray();
                    }
                }
                catch
                {
                    // An empty array is written as an empty ViewLayoutIcon element. Reading it
                    // back sets the icon to null.
                    return new byte[] { };
                }
            }
            // Any decode failure, including null or empty bytes, leaves the icon null rather than
            // keeping the previous one.
            set
            {
                BitmapSource bms = null;
                try
                {
                    using (var ms = new MemoryStream(value))
                    {
                        bms = BitmapConverter.BitmapSourceFromStream(ms);
                    }
                }
                catch
                {
                    //ignore		
                }

                // Assigned outside the try so that a failed load always clears the old icon.
                _icon = bms;
            }
        }

        private List<ViewItem> _viewItems;


        public List<ViewItem> ViewItems
        {
            get => _viewItems;
            set => _viewItems = value;
        }
    }
}
