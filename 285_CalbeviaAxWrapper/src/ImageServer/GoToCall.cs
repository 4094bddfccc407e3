/*
 * Defines the goto method call, which sends a required time as a 64-bit integer, an optional
 * compression rate and an optional key-frames-only flag. Its read dispatch and its write order
 * follow DataMember Order 2, 3 and 4.
 */
using System;
using System.Runtime.Serialization;
using System.Xml;

namespace Calbevia.AxWrapper.ImageServer
{
    [DataContract]
    [MethodCall("goto")]
    public class GoToCall : MethodCall
    {
        public GoToCall()
            : base("goto") { }

        [DataMember(Name = "time", Order = 2, IsRequired = true)]
        public long Time { get; set; }

        [DataMember(Name = "compressionrate", Order = 3, EmitDefaultValue = false)]
        public int? CompressionRate { get; set; }

        [DataMember(Name = "keyframesonly", Order = 4, EmitDefaultValue = false)]
        public bool? KeyFramesOnly { get; set; }

        protected override void ReadElement(XmlReader reader)
        {
            switch (reader.LocalName)
            {
                case "time":
                    // Int64.Parse throws FormatException on empty or non-numeric text and
                    // OverflowException when the value is outside the 64-bit range, so a bad time
                    // aborts the read.
                    Time = Int64.Parse(reader.ReadElementString());
                    break;

                case "compressionrate":
                    CompressionRate = XmlHelper.ReadOptionalInt32Element(reader);
                    break;

                case "keyframesonly":
                    KeyFramesOnly = XmlHelper.ReadOptionalYesNoElement(reader);
                    break;

                default:
                    base.ReadElement(reader);
                    break;
            }
        }

        protected override void WriteInnerXml(XmlWriter writer)
        {
            // Time is always written, while the two optional elements go through XmlHelper with
            // nullable values.
            writer.WriteElementString("time", Time.ToString());
            XmlHelper.WriteOptionalElement(writer, "compressionrate", CompressionRate);
            XmlHelper.WriteOptionalYesNoElement(writer, "keyframesonly", KeyFramesOnly);
        }
    }
}
