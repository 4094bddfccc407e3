using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace VideoOS.Platform.Metadata
{
    /// <summary>
    /// One ONVIF metadata stream document (the tt:MetadataStream root element), as a metadata provider
    /// queues it on its <see cref="VideoOS.Platform.Data.MetadataProviderChannel"/>.
    /// </summary>
    [XmlRoot("MetadataStream", Namespace = OnvifNamespace)]
    public class MetadataStream
    {
        internal const string OnvifNamespace = "http://www.onvif.org/ver10/schema";

        /// <summary>The video analytics of the document (tt:VideoAnalytics).</summary>
        [XmlElement("VideoAnalytics")]
        public List<VideoAnalytics> VideoAnalyticsItems { get; set; } = new List<VideoAnalytics>();
    }

    /// <summary>The frames of one video analytics element (tt:VideoAnalyticsStream).</summary>
    public class VideoAnalytics
    {
        [XmlElement("Frame")]
        public List<Frame> Frames { get; set; } = new List<Frame>();
    }

    /// <summary>The objects seen in one video frame (tt:Frame), at its time.</summary>
    public class Frame
    {
        [XmlAttribute]
        public DateTime UtcTime { get; set; }

        /// <summary>Applies to every object of the frame, after the object's own.</summary>
        public Transformation Transformation { get; set; }

        [XmlElement("Object")]
        public List<OnvifObject> Objects { get; set; } = new List<OnvifObject>();
    }

    /// <summary>One object of a frame (tt:Object).</summary>
    public class OnvifObject
    {
        [XmlAttribute]
        public int ObjectId { get; set; }

        public Appearance Appearance { get; set; }
    }

    /// <summary>How an object looks (tt:Appearance).</summary>
    public class Appearance
    {
        public Transformation Transformation { get; set; }

        public Shape Shape { get; set; }

        /// <summary>A text shown with the object. Not read from the ONVIF document (an extension of it).</summary>
        [XmlIgnore]
        public DisplayText Description { get; set; }
    }

    /// <summary>The shape of an object (tt:ShapeDescriptor).</summary>
    public class Shape
    {
        public Rectangle BoundingBox { get; set; }
    }

    /// <summary>A rectangle in normalized coordinates, -1 to 1 (tt:Rectangle).</summary>
    public class Rectangle
    {
        [XmlAttribute("left")]
        public float Left { get; set; }

        [XmlAttribute("top")]
        public float Top { get; set; }

        [XmlAttribute("right")]
        public float Right { get; set; }

        [XmlAttribute("bottom")]
        public float Bottom { get; set; }

        /// <summary>How the box is drawn. Not read from the ONVIF document (an extension of it): null draws the
        /// client's default.</summary>
        [XmlIgnore]
        public DisplayColor FillColor { get; set; }

        [XmlIgnore]
        public DisplayColor LineColor { get; set; }

        [XmlIgnore]
        public float LineDisplayPixelThickness { get; set; }

        public override string ToString()
        {
            return $"left={Left}, top={Top}, right={Right}, bottom={Bottom}";
        }
    }

    /// <summary>Scale, then translate (tt:Transformation).</summary>
    public class Transformation
    {
        public Vector Translate { get; set; }

        public Vector Scale { get; set; }
    }

    /// <summary>A pair of coordinates (tt:Vector).</summary>
    public class Vector
    {
        [XmlAttribute("x")]
        public float X { get; set; }

        [XmlAttribute("y")]
        public float Y { get; set; }
    }

    /// <summary>A colour as its ARGB value.</summary>
    public class DisplayColor
    {
        public int Argb { get; set; }
    }

    /// <summary>A text shown at a point of the image (normalized coordinates, -1 to 1).</summary>
    public class DisplayText
    {
        public string Value { get; set; }

        public float? CenterX { get; set; }

        public float? CenterY { get; set; }

        public DisplayColor Color { get; set; }

        public string FontFamily { get; set; }

        /// <summary>The font height divided by the image height.</summary>
        public float? Size { get; set; }

        public bool IsBold { get; set; }

        public bool IsItalic { get; set; }
    }
}
