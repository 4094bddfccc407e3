/*
 * Holds the settings of one LPR view item and converts them to and from a single XML element whose
 * attributes carry each value. The camera can be stored either as a bare camera id or as camera
 * view item XML from which the id is read. CameraInfo keeps whichever form it was given, so it
 * serializes back unchanged. Property setters go through SetField, which raises PropertyChanged
 * only on a real change, and the view item manager listens to that event to save the serialized
 * XML. The deserializing constructor writes the backing fields directly, so loading raises no
 * change events.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Xml;
using System.Xml.XPath;

namespace VideoOS.LPR.Plugin.Client.LPRViewItem
{
    public class LPRViewItemConfiguration : INotifyPropertyChanged
    {
        #region Public classes
        /// <summary>
        /// Its properties are get-only, so changing the camera means building a new instance
        /// through CloneWithUpdatedCameraId.
        /// </summary>
        public class CameraInfo
        {
            /// <summary>
            /// A string that parses as a Guid is taken as a bare id. Anything else goes to the XML
            /// constructor, which throws if the text is not XML carrying a cameraid property with a
            /// valid id.
            /// </summary>
            public static CameraInfo Deserialize(string serializedString)
            {
                if(Guid.TryParse(serializedString, out Guid guid))
                {
                    return new CameraInfo(guid);
                }
                return new CameraInfo(serializedString);
            }

            public Guid CameraId { get; }
            public string CameraViewItemData { get; }

            public CameraInfo(Guid cameraId)
            {
                CameraId = cameraId;
                CameraViewItemData = null;
            }

            public CameraInfo(string cameraViewItemData)
            {
                using (StringReader stringReader = new StringReader(cameraViewItemData))
                {
                    XPathDocument viewItemDataDocument = new XPathDocument(stringReader);
                    var xpathNavigator = viewItemDataDocument.CreateNavigator();
                    // The XPath selects the first property element named cameraid under any
                    // properties element. If there is none, SelectSingleNode yields null and the
                    // GetAttribute call throws.
                    string cameraIdString = xpathNavigator
                        .SelectSingleNode("//properties/property[@name='cameraid']")
                        .GetAttribute("value", string.Empty);
                    CameraId = new Guid(cameraIdString); //throws if not parsable
                }
                CameraViewItemData = cameraViewItemData;
            }

            /// <summary>
            /// For XML data, every case-insensitive match of the old id text is replaced with the
            /// new id, and the result is parsed again, so CameraId comes from the edited XML. Guid
            /// text holds only hex digits and hyphens, so as a regex pattern it matches itself
            /// literally.
            /// </summary>
            public CameraInfo CloneWithUpdatedCameraId(Guid cameraId)
            {
                if(CameraViewItemData == null)
                {
                    return new CameraInfo(cameraId);
                }
                return new CameraInfo(System.Text.RegularExpressions.Regex.Replace(CameraViewItemData, CameraId.ToString(), cameraId.ToString(), System.Text.RegularExpressions.RegexOptions.IgnoreCase));
            }

            /// <summary>
            /// Returns exactly what Deserialize accepts: the id text for the bare form and the
            /// stored XML otherwise, so a round trip keeps the form.
            /// </summary>
            public string Serialize()
            {
                if(CameraViewItemData == null)
                {
                    return CameraId.ToString();
                }
                return CameraViewItemData;
            }
        }
        #endregion
        #region Public members
        public CameraInfo Camera { get { return _camera; } set { SetField(ref _camera, value);} }
        public Guid VideoSourceId { get { return _videoSourceId; } set { SetField(ref _videoSourceId, value); } }
        /// <summary>
        /// Unlike the other properties, this setter skips SetField, so changing only this value
        /// raises no PropertyChanged.
        /// </summary>
        public Guid VideoSourceCameraId { get { return _videoSourceCameraId; } set { _videoSourceCameraId = value; } }
        public string VideoSourceName { get { return _videoSourceName; } set { SetField(ref _videoSourceName, value); } }
        public Guid VideoSourceSiteId { get { return _videoSourceSiteId; } set { SetField(ref _videoSourceSiteId, value); } }
        public bool ShowListProperties { get { return _showListProperties; } set { SetField(ref _showListProperties, value); } }
        public bool ReverseListOrder { get { return _reverseListOrder; } set { SetField(ref _reverseListOrder, value); } }

        #endregion
        #region Private members
        private CameraInfo _camera = null;
        private Guid _videoSourceId = Guid.Empty;
        private Guid _videoSourceCameraId = Guid.Empty;
        private string _videoSourceName = string.Empty;
        private Guid _videoSourceSiteId = Guid.Empty;
        /// <summary>
        /// Defaults to true, and this value is kept when the XML has no showListProperties
        /// attribute.
        /// </summary>
        private bool _showListProperties = true;
        private bool _reverseListOrder = false;
        #endregion
        #region Public methods
        public LPRViewItemConfiguration()
        {

        }

        /// <summary>
        /// Each attribute is optional and leaves its default when absent. A present id or flag that
        /// is not a valid Guid or bool makes Guid.Parse or bool.Parse throw, as does XML that
        /// LoadXml cannot parse.
        /// </summary>
        public LPRViewItemConfiguration(string serializedString)
        {
            XmlDocument document = new XmlDocument();
            document.LoadXml(serializedString);

            var attribute = document.DocumentElement.Attributes["camera"];
            if(attribute != null)
            {
                _camera = CameraInfo.Deserialize(attribute.InnerText);
            }
            attribute = document.DocumentElement.Attributes["videoSourceId"];
            if (attribute != null)
            {
                _videoSourceId = Guid.Parse(attribute.InnerText);
            }
            attribute = document.DocumentElement.Attributes["videoSourceCameraId"];
            if (attribute != null)
            {
                _videoSourceCameraId = Guid.Parse(attribute.InnerText);
            }
            attribute = document.DocumentElement.Attributes["videoSourceName"];
            if (attribute != null)
            {
                _videoSourceName = attribute.InnerText;
            }
            attribute = document.DocumentElement.Attributes["videoSourceSiteId"];
            if (attribute != null)
            {
                _videoSourceSiteId = Guid.Parse(attribute.InnerText);
            }
            attribute = document.DocumentElement.Attributes["showListProperties"];
            if(attribute != null)
            {
                _showListProperties = bool.Parse(attribute.InnerText);
            }
            attribute = document.DocumentElement.Attributes["reverseListOrder"];
            if(attribute != null)
            {
                _reverseListOrder = bool.Parse(attribute.InnerText);
            }
        }

        /// <summary>
        /// Writes every attribute except camera, which is left out when no camera is set, so the
        /// constructor restores a null camera. Bools are written as True or False, which bool.Parse
        /// reads back.
        /// </summary>
        public string Serialize()
        {
            using (MemoryStream memoryStream = new MemoryStream())
            {
                using (XmlTextWriter xmlWriter = new XmlTextWriter(memoryStream, Encoding.UTF8))
                {
                    xmlWriter.WriteStartDocument();
                    xmlWriter.WriteStartElement("configuration");
                    if(Camera != null)
                    {
                        xmlWriter.WriteAttributeString("camera", _camera.Serialize());
                    }
                    xmlWriter.WriteAttributeString("videoSourceId", _videoSourceId.ToString());
                    xmlWriter.WriteAttributeString("videoSourceCameraId", _videoSourceCameraId.ToString());
                    xmlWriter.WriteAttributeString("videoSourceName", _videoSourceName);
                    xmlWriter.WriteAttributeString("videoSourceSiteId", _videoSourceSiteId.ToString());
                    xmlWriter.WriteAttributeString("showListProperties", _showListProperties.ToString());
                    xmlWriter.WriteAttributeString("reverseListOrder", _reverseListOrder.ToString());
                    xmlWriter.WriteEndElement();
                    xmlWriter.WriteEndDocument();
                    xmlWriter.Flush();
                    // The stream is rewound and loaded into an XmlDocument so that the UTF-8 bytes
                    // come back as a string through OuterXml, without decoding them by hand.
                    memoryStream.Position = 0;

                    XmlDocument document = new XmlDocument();
                    document.Load(memoryStream);

                    return document.OuterXml;
                }
            }


        }
        #endregion

        #region Events
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Returns false and raises nothing when the value equals the current one under the type's
        /// default comparer. CameraInfo does not override Equals, so two instances with the same id
        /// still count as a change.
        /// </summary>
        protected bool SetField<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value)) return false;
            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }
        #endregion
    }
}
