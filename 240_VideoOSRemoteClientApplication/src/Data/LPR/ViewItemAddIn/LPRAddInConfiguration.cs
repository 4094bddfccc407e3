/*
 * Holds the settings of an LPR view item and converts them to and from one XML element. The
 * settings are the video source id, its camera, name and site, plus two display flags. The string
 * constructor reads each attribute that is present and keeps the field default for any that is
 * missing. Serialize writes all six attributes, so its output can be passed back to that
 * constructor.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;

namespace VideoOS.RemoteClient.Application.Data.LPR.ViewItemAddIn
{
    internal class LPRAddInConfiguration
    {
        private Guid _videoSourceId = Guid.Empty;
        private Guid _videoSourceCameraId = Guid.Empty;
        private string _videoSourceName = String.Empty;
        private Guid _videoSourceSiteId = Guid.Empty;
        /// <summary>
        /// Defaults to true, so stored settings without this attribute still show list properties.
        /// </summary>
        private bool _showListProperties = true;
        private bool _reverseListOrder = false;

        public Guid VideoSourceId
        {
            get { return _videoSourceId; }
            set { _videoSourceId = value; }
        }
        public Guid VideoSourceCameraId
        {
            get { return _videoSourceCameraId; }
            set { _videoSourceCameraId = value; }
        }
        public string VideoSourceName
        {
            get { return _videoSourceName; }
            set { _videoSourceName = value; }
        }
        public Guid VideoSourceSiteId
        {
            get { return _videoSourceSiteId; }
            set { _videoSourceSiteId = value; }
        }
        public bool ShowListProperties
        {
            get { return _showListProperties; }
            set { _showListProperties = value; }
        }
        public bool ReverseListOrder
        {
            get { return _reverseListOrder; }
            set { _reverseListOrder = value; }
        }

        public LPRAddInConfiguration()
        {
        }

        /// <summary>
        /// Only the root element's attributes are read, and the element name is not checked.
        /// Malformed XML, or an attribute that Guid.Parse or bool.Parse rejects, throws instead of
        /// falling back to a default.
        /// </summary>
        public LPRAddInConfiguration(string serializedString)
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(serializedString);

            XmlAttribute videoSourceIdAttribute = xmlDoc.DocumentElement.Attributes["videoSourceId"];
            if (videoSourceIdAttribute != null)
                _videoSourceId = Guid.Parse(videoSourceIdAttribute.InnerText);

            videoSourceIdAttribute = xmlDoc.DocumentElement.Attributes["videoSourceCameraId"];
            if (videoSourceIdAttribute != null)
                _videoSourceCameraId = Guid.Parse(videoSourceIdAttribute.InnerText);

            videoSourceIdAttribute = xmlDoc.DocumentElement.Attributes["videoSourceName"];
            if (videoSourceIdAttribute != null)
                _videoSourceName = videoSourceIdAttribute.InnerText;

            videoSourceIdAttribute = xmlDoc.DocumentElement.Attributes["videoSourceSiteId"];
            if (videoSourceIdAttribute != null)
                _videoSourceSiteId = Guid.Parse(videoSourceIdAttribute.InnerText);

            videoSourceIdAttribute = xmlDoc.DocumentElement.Attributes["showListProperties"];
            // bool.Parse ignores case, so it accepts the "True" and "False" strings that Serialize
            // writes.
            if (videoSourceIdAttribute != null)
                _showListProperties = bool.Parse(videoSourceIdAttribute.InnerText);

            videoSourceIdAttribute = xmlDoc.DocumentElement.Attributes["reverseListOrder"];
            if (videoSourceIdAttribute != null)
                _reverseListOrder = bool.Parse(videoSourceIdAttribute.InnerText);
        }

        /// <summary>
        /// Writes UTF-8 XML into a MemoryStream, then loads it back into an XmlDocument to return
        /// it as a string. OuterXml keeps the XML declaration at the front.
        /// </summary>
        public string Serialize()
        {
            using (MemoryStream memoryStream = new MemoryStream())
            {
                using (XmlTextWriter xmlWriter = new XmlTextWriter(memoryStream, Encoding.UTF8))
                {
                    xmlWriter.WriteStartDocument();
                    xmlWriter.WriteStartElement("configuration");
                    // Guid.ToString uses the hyphenated default format, which Guid.Parse in the
                    // constructor reads back unchanged.
                    xmlWriter.WriteAttributeString("videoSourceId", _videoSourceId.ToString());
                    xmlWriter.WriteAttributeString("videoSourceCameraId", _videoSourceCameraId.ToString());
                    xmlWriter.WriteAttributeString("videoSourceName", _videoSourceName);
                    xmlWriter.WriteAttributeString("videoSourceSiteId", _videoSourceSiteId.ToString());
                    xmlWriter.WriteAttributeString("showListProperties", _showListProperties.ToString());
                    xmlWriter.WriteAttributeString("reverseListOrder", _reverseListOrder.ToString());
                    xmlWriter.WriteEndElement();
                    xmlWriter.WriteEndDocument();

                    // Flushing pushes the buffered writer output into the stream, and rewinding
                    // lets Load read it from the first byte. Without these two steps Load would
                    // see incomplete or no data.
                    xmlWriter.Flush();
                    memoryStream.Position = 0;

                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.Load(memoryStream);
                    return xmlDoc.OuterXml;
                }
            }
        }
    }
}
