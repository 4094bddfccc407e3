using System;
using System.Xml.Serialization;

namespace VideoOS.Common.AlertAPI
{
    /// <summary>
    /// An alert that the Transact server keeps beside a receipt line (the Xml column of its generic XML info), read back
    /// by <see cref="AlertSerializer"/>. The receipt cache orders and finds its lines by the alert's time stamp.
    /// Its document is that of the alert schema (http://tempuri.org/Alert.xsd), whose paths the alert list's
    /// filters and sorting name: the alert's time stamp, name and type, its source (server, device and the
    /// device's location), the rule that raised it, the objects it found, its vendor and description.
    /// </summary>
    [Serializable]
    [XmlRoot(Namespace = AlertNamespace)]
    [XmlType(Namespace = AlertNamespace)]
    public class Alert
    {
        public const string AlertNamespace = "http://tempuri.org/Alert.xsd";

        /// <summary>
        /// When the alert was raised (UTC, as the server stores it).
        /// </summary>
        [XmlAttribute]
        public DateTime TimeStamp { get; set; }

        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public uint Type { get; set; }

        [XmlIgnore]
        public bool TypeSpecified { get; set; }

        public AlertSource Source { get; set; }

        public AlertRule Rule { get; set; }

        [XmlElement("Object")]
        public AlertObject[] Object { get; set; }

        public AlertVendor Vendor { get; set; }

        public string Description { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = Alert.AlertNamespace)]
    public class AlertSource
    {
        public AlertSourceServer Server { get; set; }

        public AlertSourceDevice Device { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = Alert.AlertNamespace)]
    public class AlertSourceServer
    {
        [XmlAttribute]
        public string Name { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = Alert.AlertNamespace)]
    public class AlertSourceDevice
    {
        [XmlAttribute]
        public string Name { get; set; }

        /// <summary>The id of the camera that saw the alert.</summary>
        [XmlAttribute]
        public string GUID { get; set; }

        public AlertSourceDeviceLocation Location { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = Alert.AlertNamespace)]
    public class AlertSourceDeviceLocation
    {
        [XmlAttribute]
        public string Name { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = Alert.AlertNamespace)]
    public class AlertRule
    {
        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public string Type { get; set; }

        /// <summary>The area of the image that the rule watches.</summary>
        public TPolygon Polygon { get; set; }
    }

    /// <summary>An object that the alert found: its outline, box and path in the image.</summary>
    [Serializable]
    [XmlType(Namespace = Alert.AlertNamespace)]
    public class AlertObject
    {
        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public string Type { get; set; }

        [XmlAttribute]
        public double Confidence { get; set; }

        [XmlIgnore]
        public bool ConfidenceSpecified { get; set; }

        public TPolygon Polygon { get; set; }

        public AlertObjectBoundingBox BoundingBox { get; set; }

        public AlertObjectMotion Motion { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = Alert.AlertNamespace)]
    public class AlertObjectBoundingBox
    {
        [XmlAttribute]
        public double Left { get; set; }

        [XmlAttribute]
        public double Top { get; set; }

        [XmlAttribute]
        public double Right { get; set; }

        [XmlAttribute]
        public double Bottom { get; set; }

        public TColor Color { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = Alert.AlertNamespace)]
    public class AlertObjectMotion
    {
        public TPolygon Path { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = Alert.AlertNamespace)]
    public class AlertVendor
    {
        [XmlAttribute]
        public string Name { get; set; }
    }

    /// <summary>Points in image pixels, drawn in their colour.</summary>
    [Serializable]
    [XmlType(Namespace = Alert.AlertNamespace)]
    public class TPolygon
    {
        [XmlElement("Point")]
        public TPoint[] Point { get; set; }

        public TColor Color { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = Alert.AlertNamespace)]
    public class TPoint
    {
        [XmlAttribute]
        public double X { get; set; }

        [XmlAttribute]
        public double Y { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = Alert.AlertNamespace)]
    public class TColor
    {
        [XmlAttribute]
        public byte A { get; set; }

        [XmlAttribute]
        public byte R { get; set; }

        [XmlAttribute]
        public byte G { get; set; }

        [XmlAttribute]
        public byte B { get; set; }
    }
}
