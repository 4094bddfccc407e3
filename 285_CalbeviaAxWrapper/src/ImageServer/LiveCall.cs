/*
 * Models the "live" request as a MethodCall that adds an optional compression rate, an optional
 * send-initial-image flag and an optional nested attributes element. The base class writes the
 * methodcall wrapper with its request id and method name, then calls WriteInnerXml here. When
 * reading, the base loop hands each child to ReadElement, which claims three local names and
 * passes the rest back to the base. AttributeItems writes itself as one attributes element whose
 * settings are XML attributes named by the AttributeNames constants, with FrameRateType written as
 * lowercase text.
 */
using System;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace Calbevia.AxWrapper.ImageServer
{
    [DataContract]
    [MethodCall("live")]
    public class LiveCall
        : MethodCall
    {
        #region Constructors and Destructors

        /// <summary>
        /// Passes "live" as the method name, matching the MethodCall attribute on the class.
        /// </summary>
        public LiveCall()
            : base("live")
        {
        }

        #endregion

        /// <summary>
        /// The EnumMember values affect only data-contract serialization; the XML path maps these
        /// names itself in ReadFrameRate and WriteFrameRate.
        /// </summary>
        [DataContract]
        public enum FrameRateType
        {
            [EnumMember(Value = "full")]
            Full,
            [EnumMember(Value = "medium")]
            Medium,
            [EnumMember(Value = "low")]
            Low,
        }

        #region Public Properties

        /// <summary>
        /// Null means the element was absent when read; on writing, the value goes through
        /// XmlHelper's optional element writers.
        /// </summary>
        public int? CompressionRate { get; set; }
        public bool? SendInitialImage { get; set; }

        public AttributeItems Attributes { get; set; }

        [DataContract]
        public class AttributeItems
            : IXmlSerializable
        {
            public AttributeItems() {  }

            [DataMember(Name = "framerateabsolute", EmitDefaultValue = false)]
            public int? FrameRateAbsolute { get; set; }
            [DataMember(Name = "frameraterelative", EmitDefaultValue = false)]
            public int? FrameRateRelative { get; set; }
            [DataMember(Name = "framerate", EmitDefaultValue = false)]
            public FrameRateType? FrameRate { get; set; }
            [DataMember(Name = "motiononly", EmitDefaultValue = false)]
            public bool? MotionOnly { get; set; }

            #region IXmlSerializable Members

            public XmlSchema GetSchema()
            {
                return null;
            }

            /// <summary>
            /// Attributes must be read while the reader still sits on the start tag, because
            /// ReadStartElement moves past the tag and its attributes. The empty check also has to
            /// come before that call: a self-closing attributes element has no end tag, so
            /// ReadEndElement runs only for the long form.
            /// </summary>
            public void ReadXml(XmlReader reader)
            {
                if (!reader.IsStartElement("attributes"))
                {
                    throw new InvalidOperationException
                    (
                        String.Format
                        (
                            "Can only read from \"{0}\" elements.",
                            "attributes"
                        )
                    );
                }

                this.FrameRateAbsolute = XmlHelper.ReadOptionalInt32Attribute(reader, AttributeNames.FrameRateAbsolute);
                this.FrameRateRelative = XmlHelper.ReadOptionalInt32Attribute(reader, AttributeNames.FrameRateRelative);
                this.ReadFrameRate(reader);
                this.MotionOnly = XmlHelper.ReadOptionalYesNoAttribute(reader, AttributeNames.MotionOnly);

                // Read the start tag of the element.
                var isEmpty = reader.IsEmptyElement;
                reader.ReadStartElement();

                // Read past the end of this element.
                if (!isEmpty)
                {
                    reader.ReadEndElement();
                }
            }

            public void WriteXml(XmlWriter writer)
            {
                writer.WriteStartElement("attributes");

                XmlHelper.WriteOptionalAttribute(writer, AttributeNames.FrameRateAbsolute, this.FrameRateAbsolute);
                XmlHelper.WriteOptionalAttribute(writer, AttributeNames.FrameRateRelative, this.FrameRateRelative);
                this.WriteFrameRate(writer);
                XmlHelper.WriteOptionalYesNoAttribute(writer, AttributeNames.MotionOnly, this.MotionOnly);

                writer.WriteEndElement();
            }

            /// <summary>
            /// Matching ignores case, so "Full" or "LOW" both parse. A missing, blank or
            /// unrecognized value leaves FrameRate as it was.
            /// </summary>
            private void ReadFrameRate(XmlReader reader)
            {
                var attribute = reader.GetAttribute(AttributeNames.FrameRate);
                if (String.IsNullOrWhiteSpace(attribute)) { return; }

                var normalized = attribute.ToLower();
                switch (normalized)
                {
                    case "full":
                        this.FrameRate = FrameRateType.Full;
                        break;
                    case "medium":
                        this.FrameRate = FrameRateType.Medium;
                        break;
                    case "low":
                        this.FrameRate = FrameRateType.Low;
                        break;
                }
            }

            /// <summary>
            /// Turns the enum name into the attribute text, so FrameRateType.Medium gives "medium";
            /// nothing is written when FrameRate is null.
            /// </summary>
            private void WriteFrameRate(XmlWriter writer)
            {
                if (!this.FrameRate.HasValue) { return; }

                var normalized = Enum.GetName(typeof(FrameRateType), this.FrameRate).ToLower();
                writer.WriteAttributeString(AttributeNames.FrameRate, normalized);
            }

            #endregion
        }

        #endregion

        public static class AttributeNames
        {
            public const string FrameRateAbsolute = "framerateabsolute";
            public const string FrameRateRelative = "frameraterelative";
            public const string FrameRate = "framerate";
            public const string MotionOnly = "motiononly";
        }

        #region Protected Methods

        /// <summary>
        /// Each branch consumes its element so the base ReadInnerXml loop can advance. Names not
        /// listed fall to the base, which handles requestid and methodname and logs anything else.
        /// </summary>
        protected override void ReadElement(XmlReader reader)
        {
            switch (reader.LocalName)
            {
                case "compressionrate":
                    this.CompressionRate = XmlHelper.ReadOptionalInt32Element(reader);
                    break;
                case "sendinitialimage":
                    this.SendInitialImage = XmlHelper.ReadOptionalYesNoElement(reader);
                    break;
                case "attributes":
                    this.Attributes = XmlHelper.ReadOptionalXml<AttributeItems>(reader);
                    break;
                default:
                    base.ReadElement(reader);
                    break;
            }
        }

        /// <summary>
        /// Writes the three optional parts in this order, after the base has already written
        /// requestid and methodname.
        /// </summary>
        protected override void WriteInnerXml(XmlWriter writer)
        {
            XmlHelper.WriteOptionalElement(writer, "compressionrate", this.CompressionRate);
            XmlHelper.WriteOptionalYesNoElement(writer, "sendinitialimage", this.SendInitialImage);
            XmlHelper.WriteOptionalXml<AttributeItems>(writer, this.Attributes);
        }

        #endregion
    }
}
