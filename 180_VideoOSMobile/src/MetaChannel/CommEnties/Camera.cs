/*
 * Carries one camera's identity and the recording server it belongs to. The object serializes as a
 * single XML element with four attributes, whose names come from the public constants so that
 * other code can refer to the same texts.
 */
using System;
using System.Xml.Serialization;

namespace VideoOS.Mobile.MetaChannel.CommEnties
{
    public class Camera
    {
        public const string CameraIdXmlName = "CameraId";
        public const string CameraNameXmlName = "CameraName";
        public const string RsIdXmlName = "RSId";
        public const string RsNameXmlName = "RSName";

        /// <summary>
        /// XmlSerializer rejects an attribute value that is not a valid Guid when reading.
        /// </summary>
        [XmlAttribute(AttributeName = CameraIdXmlName)]
        public Guid CameraId { get; set; }
        [XmlAttribute(AttributeName = CameraNameXmlName)]
        public string CameraName { get; set; }
        [XmlAttribute(AttributeName = RsIdXmlName)]
        public Guid RecordingServerId { get; set; }
        [XmlAttribute(AttributeName = RsNameXmlName)]
        public string RecordingServerName { get; set; }
    }
}
