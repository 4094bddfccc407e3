/*
 * Holds the settings of an image view item (a file name or URL, an aspect-ratio flag and an
 * optionally embedded copy of the image) and moves them to and from XML. Reading uses the generic
 * view-item properties, except when an iteminfo child exists without a true usingproperties flag,
 * in which case its attributes are used; writing fills both. LoadEmbeddedImage fills two parallel
 * fields: the encoded bytes saved as base64 and the decoded bitmap shown on screen. Offline and
 * export output store the file name relative to a data directory where possible, and
 * InitializeOffline turns it back into an absolute path.
 */
using System;
using System.Globalization;
using System.IO;
using System.Windows.Media.Imaging;
using System.Xml;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ContentTypes.ImageContentType.resources;
using VideoOS.RemoteClient.Application.Data.Offline;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;

namespace VideoOS.RemoteClient.Application.Data.ContentTypes.ImageContentType
{
    public class ImageViewItem : ViewItemBase, IOfflineViewItem
    {
        protected override bool IsDirtySupported { get { return true; } }

        //Viewitem properties
        private const string PROPERTY_IMAGEFILENAME = "imagefilename";
        private const string PROPERTY_MAINTAINIMAGEASPECTRATIO = "maintainimageaspectratio";
        private const string PROPERTY_EMBEDIMAGE = "EmbedImage";
        private const string PROPERTY_EMBEDDEDIMAGE = "EmbeddedImage";

        /// <remarks>
        /// Used to signal that the properties need to be used over the itemInfo node.
        /// Some early scenarios has points where this is false, which results in the itemInfo node having preference.
        /// </remarks>
        private const string PROPERTY_USING_PROPERTIES = "usingproperties";

        /// <summary>
        /// Byte size above which a file is scaled down and re-encoded instead of being embedded as
        /// it is.
        /// </summary>
        private const int EmbeddedImageFileUpperSizeLimit = 1000000; // 1 MB. Hopefully this might be enough for storing a single frame from a higher quality camera for building icons for a map layout from a camera.
        /// <summary>
        /// Target length, in the bitmap's Width and Height units, for the longer side of an
        /// oversized image.
        /// </summary>
        private const int MaxImageSize = 1600;
        /// <summary>
        /// Encoded bytes written to the EmbeddedImage property as base64; they are kept next to the
        /// decoded bitmap so that saving writes them out without encoding the bitmap again.
        /// </summary>
        private byte[] _originalEmbeddedImage;
        private bool _embedImage;
        private BitmapImage _embeddedImage;

        public ImageViewItem()
            : this(Guid.NewGuid())
        {
        }

        protected string _imageFileName = "";

        protected bool _maintainImageAspectRatio = true;

        public ImageViewItem(Guid uniqueIdentifier)
            : base(Strings.ImageViewItemName)
        { }

        /// <summary>
        /// Initializes a new instance from the specified serialized view item node.
        /// </summary>
        /// <param name="viewItemNode">The node to deserialize from.</param>
        public ImageViewItem(XmlNode viewItemNode)
            : base(viewItemNode)
        {
            XmlNode itemInfoNode = viewItemNode.SelectSingleNode("iteminfo");
            // A missing iteminfo node, or one whose usingproperties attribute reads true, means
            // the properties hold the data.
            if (itemInfoNode == null || IsUsingProperties(itemInfoNode))
            {
                //Deserialize from properties
                _imageFileName = GetProperty(PROPERTY_IMAGEFILENAME);
                // Missing or unparsable text falls back to keeping the aspect ratio.
                if (!bool.TryParse(GetProperty(PROPERTY_MAINTAINIMAGEASPECTRATIO), out _maintainImageAspectRatio))
                {
                    _maintainImageAspectRatio = true;
                }
            }
            else //Legacy deserialization of itemInfo
            {
                // The legacy path indexes the file name attribute directly, so that attribute is
                // expected to be present.
                _imageFileName = itemInfoNode.Attributes[PROPERTY_IMAGEFILENAME].InnerText;
                // An absent attribute leaves the field at its initializer value, true; present
                // text must be a valid bool, or bool.Parse throws.
                if (itemInfoNode.Attributes[PROPERTY_MAINTAINIMAGEASPECTRATIO] != null)
                {
                    _maintainImageAspectRatio = bool.Parse(itemInfoNode.Attributes[PROPERTY_MAINTAINIMAGEASPECTRATIO].InnerText);
                }
            }

            // Embedding is read from the properties on both paths; a missing or invalid value
            // leaves it false.
            bool.TryParse(GetProperty(PROPERTY_EMBEDIMAGE), out _embedImage);
            if (EmbedImage)
            {
                // The same base64 text is decoded twice: once into the raw bytes kept for saving
                // and once into the displayed bitmap.
                _originalEmbeddedImage = Convert.FromBase64String(GetProperty(PROPERTY_EMBEDDEDIMAGE));
                _embeddedImage = ImageUtils.FromBase64(GetProperty(PROPERTY_EMBEDDEDIMAGE));
            }
        }

        private static bool IsUsingProperties(XmlNode itemInfoNode)
        {
            bool usingProperties;
            // True only when the attribute exists, has text, and that text parses as true; any
            // other case selects the legacy reading.
            return itemInfoNode.Attributes[PROPERTY_USING_PROPERTIES] != null && itemInfoNode.Attributes[PROPERTY_USING_PROPERTIES].HasChildNodes && bool.TryParse(itemInfoNode.Attributes[PROPERTY_USING_PROPERTIES].InnerText, out usingProperties) && usingProperties;
        }

        /// <summary>
        /// Serializes this instance to the specified XmlTextWriter.
        /// </summary>
        /// <param name="xmlTextWriter">The serializer to serialize the view item onto.</param>
        protected override void SerializeViewItem(XmlTextWriter xmlTextWriter)
        {
            SerializeViewItemInternal(xmlTextWriter);
        }

        /// <summary>
        /// Gets or sets the filename of the image to display for this view item.
        /// Can be the name of an image file or url to an image.  
        /// </summary>
        public string ImageFileName
        {
            get
            {
                return _imageFileName;
            }
            set
            {
                _imageFileName = value;
                FirePropertyChangedEvent();
            }
        }

        public bool MainTainImageAspectRatio
        {
            get
            {
                return _maintainImageAspectRatio;
            }
            set
            {
                _maintainImageAspectRatio = value;
                FirePropertyChangedEvent();
            }
        }

        public bool EmbedImage
        {
            get { return _embedImage; }
            set
            {
                // Assigning the current value raises no change event.
                if (_embedImage == value) return;
                _embedImage = value;
                FirePropertyChangedEvent();
            }
        }

        public bool LoadEmbeddedImage(string imageFileName)
        {
            try
            {
                var fi = new FileInfo(imageFileName);
                // A missing file is reported by returning false; other failures surface as an
                // ArgumentException.
                if (!fi.Exists)
                {
                    return false;
                }
                // Example: a 4000x3000 file over the limit gets factor 1600/4000 = 0.4 and is
                // decoded at 1600x1200, while a 1000x800 file over the limit gets factor 1.6 and
                // is enlarged to 1600x1280.
                if (fi.Length > EmbeddedImageFileUpperSizeLimit)
                {
                    var fullSizeImage = new BitmapImage(new Uri(imageFileName));
                    var factor = (float)MaxImageSize / Math.Max(fullSizeImage.Width, fullSizeImage.Height);
                    EmbeddedImage = fullSizeImage.ResizeTo(new System.Drawing.Size((int)(fullSizeImage.Width * factor), (int)(fullSizeImage.Height * factor)));
                    // The scaled bitmap is encoded as PNG to produce the bytes that will be
                    // stored.
                    BitmapEncoder encoder = new PngBitmapEncoder();
                    encoder.Frames.Add(BitmapFrame.Create(EmbeddedImage));
                    using (MemoryStream stream = new MemoryStream())
                    {
                        encoder.Save(stream);
                        _originalEmbeddedImage = stream.ToArray();
                    }
                    // If the PNG still exceeds the limit, a JPEG encoding is tried and kept only
                    // when it is shorter; the stored result can still be over the limit.
                    if (_originalEmbeddedImage.Length > EmbeddedImageFileUpperSizeLimit)
                    {
                        encoder = new JpegBitmapEncoder();
                        encoder.Frames.Add(BitmapFrame.Create(EmbeddedImage));
                        using (MemoryStream stream = new MemoryStream())
                        {
                            encoder.Save(stream);

                            //only use the smaller version if it is smaller
                            if (stream.Length < _originalEmbeddedImage.Length)
                            {
                                _originalEmbeddedImage = stream.ToArray();
                            }
                        }
                    }
                }
                else
                {
                    // Files within the limit are stored byte for byte in their own format.
                    _originalEmbeddedImage = File.ReadAllBytes(imageFileName);
                    EmbeddedImage = ImageUtils.FromByteArray(_originalEmbeddedImage);
                }

                ImageFileName = imageFileName;

                // Always set after the others, to ensure the images have been loaded
                EmbedImage = true;
            }
            catch (SystemException)
            {
                // SystemException covers I/O, decoding and format errors; the caught exception is
                // not passed on as the inner exception.
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, Strings.ImageViewItemFileFormatError, imageFileName));
            }

            return true;
        }

        public BitmapImage EmbeddedImage
        {
            get { return _embeddedImage; }
            set
            {
                _embeddedImage = value;
                FirePropertyChangedEvent();
            }
        }

        // Remember to update SerializeViewItemOffline
        private void SerializeViewItemInternal(XmlTextWriter xmlTextWriter)
        {
            SerializeViewItemInternal(xmlTextWriter, _imageFileName);
        }

        private void SerializeViewItemInternal(XmlTextWriter xmlTextWriter, string imageFile)
        {
            // Retain the writing of the itemInfoNode for backwards compatability purposes
            xmlTextWriter.WriteStartElement("iteminfo");
            // Writing usingproperties as True makes the XML constructor read the properties set
            // below instead of these attributes.
            xmlTextWriter.WriteAttributeString(PROPERTY_USING_PROPERTIES, bool.TrueString);
            xmlTextWriter.WriteAttributeString(PROPERTY_IMAGEFILENAME, imageFile);
            xmlTextWriter.WriteAttributeString(PROPERTY_MAINTAINIMAGEASPECTRATIO, _maintainImageAspectRatio.ToString());
            xmlTextWriter.WriteEndElement();

            SetProperty(PROPERTY_MAINTAINIMAGEASPECTRATIO, _maintainImageAspectRatio.ToString());
            SetProperty(PROPERTY_IMAGEFILENAME, imageFile);
            SetProperty(PROPERTY_EMBEDIMAGE, EmbedImage.ToString());
            // With nothing embedded, an empty byte array is encoded, so the property is written in
            // every case.
            SetProperty(PROPERTY_EMBEDDEDIMAGE, Convert.ToBase64String(_originalEmbeddedImage ?? new byte[0]));
        }

        public override bool CanBeExported()
        {
            return IncludeInExport;
        }

        public bool IncludeInExport { get { return true; } }

        public void SerializeViewItemOffline(XmlTextWriter xmlTextWriter, string dataDirectory)
        {
            // Differs from normal saving only in the file name, which is made relative to
            // dataDirectory where possible.
            SerializeViewItemInternal(xmlTextWriter, OfflineUtil.GetRelativePathIfPossible(_imageFileName, dataDirectory));
        }

        public void InitializeOffline(string dataDirectory)
        {
            // Reverses the relative path written by the offline serializer, resolving it against
            // dataDirectory.
            _imageFileName = OfflineUtil.GetAbsolutePath(_imageFileName, dataDirectory);
        }

        public void SerializeViewItemExport(XmlTextWriter xmlTextWriter, string dataDirectory)
        {
            SerializeViewItemInternal(xmlTextWriter, OfflineUtil.GetRelativePathIfPossible(_imageFileName, dataDirectory));
        }
    }
}
