/*
 * Describes a matrix view item that stores its settings as attributes of an iteminfo XML element.
 * The XML constructor reads those attributes back, and SerializeViewItem writes them. The matrix
 * window number, roll-through flag, port and password live in fields. The camera shown is kept as
 * a temporary property and falls back to DefaultCameraId. Every constructor clears the aggregated
 * property-changed and property-container options, so child properties are neither aggregated nor
 * stored. A bad port, password or video quality value falls back to 0 or null when read, but the
 * matrix window attribute is required.
 */
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using System;
using System.Security;
using System.Xml;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.VideoQuality;
using VideoOS.Utilities.Security;

namespace VideoOS.RemoteClient.Plugin.Matrix
{
    /// <summary>
    /// MatrixViewItem: this is the Type for the ContentDescription for matrix content.
    /// </summary>
    public class MatrixViewItem : Application.Data.ContentTypes.CameraContentType.CameraViewItem
    {
        /// <summary>
        /// Matrix window number; only when it is 1 does SerializeViewItem also write the
        /// roll-through flag, port and password.
        /// </summary>
        protected int _matrixWindow;
        protected SecureString _matrixPassword;
        /// <summary>
        /// Default port, kept when the XML has no matrixport attribute.
        /// </summary>
        protected int _matrixPort = 12345;
        protected bool _allViewsRollThrough;

        /// <summary>
        /// Constructor for MatrixViewItem.
        /// </summary>
        public MatrixViewItem()
            : this(Guid.NewGuid())
        {
        }

        /// <summary>
        /// MatrixViewItem constructor.
        /// </summary>
        /// <param name="uniqueIdentifier">Guid to use.</param>
        public MatrixViewItem(Guid uniqueIdentifier)
            : base(uniqueIdentifier, "MatrixViewItem")
        {
            // Disable AggregatedPropertyChanged event to fire in the MatrixViewItem (as all child properties not used)
            _Options &= ~ViewItemOptions.AggregatedPropertyChanged;

            // Turn off Property containers in this View item.
            _Options &= ~ViewItemOptions.UsePropertyContainers;
        }
        
        /// <summary>
        /// MatrixViewItem constructor.
        /// </summary>
        /// <param name="viewItemNode">XML node to Deserialize.</param>
        public MatrixViewItem(XmlNode viewItemNode)
        {
            // Base deserialization runs first and the two option flags are cleared afterwards, so
            // both end up off whatever it restored.
            Deserialize(viewItemNode);

            // Disable AggregatedPropertyChanged event to fire in the MatrixViewItem (as all child properties not used)
            _Options &= ~ViewItemOptions.AggregatedPropertyChanged;

            // Turn off Property containers in this View item.
            _Options &= ~ViewItemOptions.UsePropertyContainers;

            // The iteminfo child must exist; if it is missing, the attribute lookups below throw.
            XmlNode iteminfo = viewItemNode.SelectSingleNode("iteminfo");

            // Read whether the display settings are stored as properties
            bool usingProperties = false;
            // Only an attribute with content is parsed; a missing or unparsable value leaves the
            // flag false, so the legacy reads run.
            if (iteminfo.Attributes["usingproperties"] != null && iteminfo.Attributes["usingproperties"].HasChildNodes)
                Boolean.TryParse(iteminfo.Attributes["usingproperties"].InnerText, out usingProperties);

            // Items written by SerializeViewItem always carry usingproperties=True, so this legacy
            // read applies only to XML that lacks that marker.
            if (!usingProperties)
            {
                // Legacy items might have these in our xml
                ReadLegacyProperty("maintainimageaspectratio", iteminfo);
                ReadLegacyProperty("usedefaultdisplaysettings", iteminfo);
                ReadLegacyProperty("showtitlebar", iteminfo);
            }

            // Required: a missing or non-numeric matrixwindow attribute makes the constructor
            // throw.
            _matrixWindow = Int32.Parse(iteminfo.Attributes["matrixwindow"].InnerText, System.Globalization.CultureInfo.InvariantCulture);
            if (iteminfo.Attributes["allviews"] != null)
            {
                // Case-sensitive match, so only "True" (what bool.ToString writes) turns the flag
                // on; "true" reads as false.
                AllViewsRollThrough = "True".Equals(iteminfo.Attributes["allviews"].InnerText);
            }
            if (iteminfo.Attributes["matrixport"] != null)
            {
                try
                {
                    _matrixPort = Int32.Parse(iteminfo.Attributes["matrixport"].InnerText, System.Globalization.CultureInfo.InvariantCulture);
                }
                catch
                {
                    // A non-numeric or out-of-range port becomes 0 rather than failing the load;
                    // the default 12345 survives only when the attribute is absent.
                    _matrixPort = 0;
                }
            }
            if (iteminfo.Attributes["matrixpassword"] != null)
            {
                try
                {
                    _matrixPassword = SecureStringUtil.EncryptString(iteminfo.Attributes["matrixpassword"].InnerText);
                }
                catch
                {
                    // If the conversion throws, the item loads with no password.
                    _matrixPassword = null;
                }
            }

            // Read for videoQualitySettings
            if (iteminfo.Attributes["videoqualitysettings"] != null)
            {
                var input = iteminfo.Attributes["videoqualitysettings"].InnerText;
                // An empty value leaves the settings as the base set them; malformed XML sets them
                // to null instead of failing the load.
                if (!string.IsNullOrEmpty(input))
                {
                    try
                    {
                        var doc = new XmlDocument();
                        doc.LoadXml(input);
                        _videoQualitySettings = new VideoQualitySettings(doc);
                    }
                    catch (Exception)
                    {
                        _videoQualitySettings = null;
                    }
                }
            }
        }


        /// <summary>
        /// Serializes this ViewItem for drag and drop purposes.
        /// </summary>
        /// <param name="xmlTextWriter">XMLTextWriter to write to.</param>
        protected override void SerializeViewItemForDrag(XmlTextWriter xmlTextWriter)
        {
            // Calls the base implementation rather than the override below, so a dragged item
            // carries the base item data without the matrix attributes.
            base.SerializeViewItem(xmlTextWriter);
        }

        /// <summary>
        /// Serializes this ViewItem.
        /// </summary>
        /// <param name="xmlTextWriter">XmlTextWriter to serialize to</param>
        protected override void SerializeViewItem(XmlTextWriter xmlTextWriter)
        {
            // Iteminfo
            xmlTextWriter.WriteStartElement("iteminfo");
            xmlTextWriter.WriteAttributeString("matrixwindow", _matrixWindow.ToString(System.Globalization.CultureInfo.InvariantCulture));
            // For any other window the roll-through flag, port and password are not written, so a
            // reload gets port 12345 and no password.
            if (_matrixWindow == 1)
            {
                xmlTextWriter.WriteAttributeString("allviews", _allViewsRollThrough.ToString(System.Globalization.CultureInfo.InvariantCulture));
                xmlTextWriter.WriteAttributeString("matrixport", _matrixPort.ToString(System.Globalization.CultureInfo.InvariantCulture));
                xmlTextWriter.WriteAttributeString("matrixpassword", SecureStringUtil.DecryptSecureString(_matrixPassword));
            }

            xmlTextWriter.WriteAttributeString("maintainimageaspectratio", MainTainImageAspectRatio.ToString(System.Globalization.CultureInfo.InvariantCulture));
            xmlTextWriter.WriteAttributeString("usedefaultdisplaysettings", UseDefaultDisplaySettings.ToString(System.Globalization.CultureInfo.InvariantCulture));
            xmlTextWriter.WriteAttributeString("showtitlebar", ShowTitlebar.ToString(System.Globalization.CultureInfo.InvariantCulture));
            // Marks the item so the XML constructor skips the legacy display-setting reads.
            xmlTextWriter.WriteAttributeString("usingproperties", true.ToString());
            // NOT SERIALIZING CHILD PROPERTIES XML

            xmlTextWriter.WriteEndElement();
        }

        protected override bool IsDirtySupported { get { return true; } }

        /// <summary>
        /// Does this item need a refresh when the recorder target of the view containing the item changes
        /// </summary>
        /// <param name="recorderDeviceIds">collection of device ids for recorder.</param>
        /// <returns>True if a refresh is required.</returns>
        public override bool RequiresReloadOnRecorderChange(System.Collections.Generic.ISet<Guid> recorderDeviceIds)
        {
            // Always asks for a reload, whatever recorder devices are passed.
            return true;
        }

        /// <summary>
        /// Matrix content cannot be exported
        /// </summary>
        public override bool IncludeInExport => false;

        /// <summary>
        /// Gets or sets the Id of the camera to view on the matrix content
        /// </summary>
        public Guid CameraId
        {
            get
            {
                // Stored as a string; a missing value or one that is not a Guid falls back to
                // DefaultCameraId.
                var camera = (string)GetTemporaryProperty("currentcameraid");
                Guid guid;
                if (camera != null && Guid.TryParse(camera, out guid))
                {
                    return guid;
                }
                return DefaultCameraId;
            }
            set
            {
                // Stores the Guid's string form so the getter can parse it back, then notifies
                // camera listeners.
                SetTemporaryProperty("currentcameraid", value.ToString());
                FireCameraIdChangedEvent();
            }
        }

        /// <summary>
        /// Matrix Window
        /// </summary>
        public int MatrixWindow
        {
            get { return _matrixWindow; }
            set
            {
                _matrixWindow = value;
                // Unlike the roll-through, port and password setters, this one raises a
                // property-changed event.
                FirePropertyChangedEvent();
            }
        }

        /// <summary>
        /// All Views Roll Through
        /// </summary>
        public bool AllViewsRollThrough
        {
            get { return _allViewsRollThrough; }
            set
            {
                _allViewsRollThrough = value;
            }
        }

        /// <summary>
        /// Matrix Port
        /// </summary>
        public int MatrixPort
        {
            get { return _matrixPort; }
            set
            {
                _matrixPort = value;
            }
        }

        /// <summary>
        /// Matrix Password
        /// </summary>
        public SecureString MatrixPassword
        {
            get { return _matrixPassword; }
            set
            {
                _matrixPassword = value;
            }
        }
    }
}
