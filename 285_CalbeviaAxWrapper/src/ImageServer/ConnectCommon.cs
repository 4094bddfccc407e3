/*
 * Carries the parameters and replies of the connect and connectupdate exchanges over XML.
 * ConnectParam packs its three values into one query-string-like text inside a single connectparam
 * element, and ConnectUpdateCall sends that element as its whole body. ConnectResponse and
 * ConnectUpdateResponse read child elements one at a time, switching on the element's local name.
 * Any name they do not know goes to the base class. Their WriteInnerXml methods emit elements in
 * the same order as the DataMember Order values, starting at 2.
 */
using System;
using System.Linq;
using System.Text;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Calbevia.AxWrapper.ImageServer
{
    /// <summary>
    /// Implements IXmlSerializable, so the XmlSerializer path reads and writes the
    /// "id=…&amp;streamid=…&amp;connectiontoken=…" text form through ReadXml and WriteXml rather
    /// than one child element per property.
    /// </summary>
    [DataContract(Name = "connectparam")]
    public class ConnectParam : IXmlSerializable, IExtensibleDataObject
    {
        [DataMember(Name = "id", Order = 0, IsRequired = true)]
        public string Id { get; set; }

        /// <summary>
        /// EmitDefaultValue is false, so the data contract serializer leaves out a null StreamId.
        /// </summary>
        [DataMember(Name = "streamid", Order = 1, EmitDefaultValue = false)]
        public string StreamId { get; set; }

        [DataMember(Name = "connectiontoken", Order = 2, IsRequired = true)]
        public string ConnectionToken { get; set; }

        /// <summary>
        /// Holds members the data contract serializer did not recognise, so they survive a
        /// read-then-write round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Values are appended without escaping, so a value that contains '&amp;' or starts a new
        /// key will not decode back to the same fields. For example, Id "7", no StreamId and token
        /// "abc" give "id=7&amp;connectiontoken=abc"; adding StreamId "s1" gives
        /// "id=7&amp;streamid=s1&amp;connectiontoken=abc".
        /// </summary>
        private string EncodeText()
        {
            StringBuilder sb = new StringBuilder(1024);
            // The id and connectiontoken keys are always written, even with empty values, while
            // streamid is left out entirely when it is empty.
            sb.Append("id=");
            if (!String.IsNullOrEmpty(Id))
            {
                sb.Append(Id);
            }

            if (!String.IsNullOrEmpty(StreamId))
            {
                sb.Append("&streamid=");
                sb.Append(StreamId);
            }

            sb.Append("&connectiontoken=");
            if (!String.IsNullOrEmpty(ConnectionToken))
            {
                sb.Append(ConnectionToken);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Only assigns the properties; it never clears them. A key that is missing or has a blank
        /// value leaves the current value in place. For example, "id=&amp;connectiontoken=" changes
        /// nothing.
        /// </summary>
        private void DecodeText(string value)
        {
            if (!String.IsNullOrWhiteSpace(value))
            {
                string[] tokens = value.Split('&');
                for (int i = 0, l = tokens.Length; i < l; i++)
                {
                    // Everything after the first '=' is the value, even if it holds more '='. A token with
                    // no '=' at all, such as an empty token from "a=1&&b=2", leaves tokenPair with
                    // one element, so reading index 1 throws.
                    string[] tokenPair = tokens[i].Split(new[] { '=' }, 2);
                    string key = tokenPair[0];
                    string tokenValue = tokenPair[1];
                    // Whitespace-only values are treated as absent, so they cannot overwrite a
                    // value that is already set.
                    if (!String.IsNullOrWhiteSpace(tokenValue))
                    {
                        // Keys are matched case-sensitively, unknown keys are ignored, and when a
                        // key repeats the last occurrence wins.
                        switch (key)
                        {
                            case "id":
                                Id = tokenValue;
                                break;

                            case "streamid":
                                StreamId = tokenValue;
                                break;

                            case "connectiontoken":
                                ConnectionToken = tokenValue;
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds a fresh instance from encoded text, so any property whose key is absent or blank
        /// stays null.
        /// </summary>
        private static ConnectParam Parse(string value)
        {
            ConnectParam result = new ConnectParam();
            result.DecodeText(value);
            return result;
        }

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            // ReadElementString requires the reader to be on an element named connectparam that
            // holds text only, and it advances the reader past that element. Otherwise it throws
            // XmlException.
            string value = reader.ReadElementString("connectparam");
            DecodeText(value);
        }

        public void WriteXml(XmlWriter writer)
        {
            // Writes the whole connectparam element, wrapper included, which is why
            // ConnectUpdateCall can call this directly to produce its body.
            string value = EncodeText();
            writer.WriteElementString("connectparam", value);
        }
    }

    /// <summary>
    /// Reply to connect. Connected is always written, while every other member is written only when
    /// the XmlHelper optional writers are given a value.
    /// </summary>
    [DataContract]
    [MethodResponse("connect")]
    public class ConnectResponse : MethodResponse
    {
        public ConnectResponse()
            : base("connect")
        {
        }

        [DataMember(Name = "connected", Order = 2, IsRequired = true)]
        public bool Connected { get; set; }

        [DataMember(Name = "errorreason", Order = 3, EmitDefaultValue = false)]
        public string ErrorReason { get; set; }

        [DataMember(Name = "includesequencenumber", Order = 4, EmitDefaultValue = false)]
        public bool? IncludeSequenceNumber { get; set; }

        [DataMember(Name = "includehasmotionflags", Order = 5, EmitDefaultValue = false)]
        public bool? IncludeHasMotionFlags { get; set; }

        [DataMember(Name = "includesignatures", Order = 6, EmitDefaultValue = false)]
        public bool? IncludeSignatures { get; set; }

        [DataMember(Name = "alwaysstdjpeg", Order = 7, EmitDefaultValue = false)]
        public bool? AlwaysStandardJpeg { get; set; }

        [DataMember(Name = "camera", Order = 8, EmitDefaultValue = false)]
        public string CameraXml { get; set; }

        [DataMember(Name = "clientcapabilities", Order = 9, EmitDefaultValue = false)]
        public ClientCapabilities ClientCapabilities { get; set; }

        [DataMember(Name = "servercapabilities", Order = 10, EmitDefaultValue = false)]
        public ServerCapabilities ServerCapabilities { get; set; }

        [DataMember(Name = "transcode", Order = 11, EmitDefaultValue = false)]
        public Transcode Transcode { get; set; }

        /// <summary>
        /// Each case must consume its element so the reader moves on to the next sibling. Names not
        /// listed here, such as whatever the base class owns, are passed to base.ReadElement.
        /// </summary>
        protected override void ReadElement(XmlReader reader)
        {
            switch (reader.LocalName)
            {
                case "connected":
                    Connected = XmlHelper.ReadYesNoElement(reader);
                    break;

                case "errorreason":
                    ErrorReason = reader.ReadElementString();
                    break;

                case "includesequencenumber":
                    IncludeSequenceNumber = XmlHelper.ReadOptionalYesNoElement(reader);
                    break;

                case "includehasmotionflags":
                    IncludeHasMotionFlags = XmlHelper.ReadOptionalYesNoElement(reader);
                    break;

                case "includesignatures":
                    IncludeSignatures = XmlHelper.ReadOptionalYesNoElement(reader);
                    break;

                case "alwaysstdjpeg":
                    AlwaysStandardJpeg = XmlHelper.ReadOptionalYesNoElement(reader);
                    break;

                case "camera":
                    // The camera element is kept as raw outer XML, tag included, and is written
                    // back unchanged through WriteOptionalOuterXml. It is never parsed here.
                    CameraXml = reader.ReadOuterXml();
                    break;

                case "clientcapabilities":
                    ClientCapabilities = XmlHelper.ReadXml<ClientCapabilities>(reader);
                    break;

                case "servercapabilities":
                    ServerCapabilities = XmlHelper.ReadXml<ServerCapabilities>(reader);
                    break;

                case "transcode":
                    Transcode = XmlHelper.ReadXml<Transcode>(reader);
                    break;

                default:
                    base.ReadElement(reader);
                    break;
            }
        }

        protected override void WriteInnerXml(XmlWriter writer)
        {
            // The element order here matches the DataMember Order values 2 to 11.
            XmlHelper.WriteYesNoElement(writer, "connected", Connected);
            XmlHelper.WriteOptionalElement(writer, "errorreason", ErrorReason);
            XmlHelper.WriteOptionalYesNoElement(writer, "includesequencenumber", IncludeSequenceNumber);
            XmlHelper.WriteOptionalYesNoElement(writer, "includehasmotionflags", IncludeHasMotionFlags);
            XmlHelper.WriteOptionalYesNoElement(writer, "includesignatures", IncludeSignatures);
            XmlHelper.WriteOptionalYesNoElement(writer, "alwaysstdjpeg", AlwaysStandardJpeg);
            XmlHelper.WriteOptionalOuterXml(writer, "camera", CameraXml);
            XmlHelper.WriteOptionalXml(writer, ClientCapabilities);
            XmlHelper.WriteOptionalXml(writer, ServerCapabilities);
            XmlHelper.WriteOptionalXml(writer, Transcode);
        }
    }

    [DataContract]
    [MethodCall("connectupdate")]
    public class ConnectUpdateCall : MethodCall
    {
        public ConnectUpdateCall()
            : base("connectupdate")
        {
            // Created eagerly so that WriteInnerXml, which dereferences ConnectParam without a
            // null check, works on a fresh call.
            ConnectParam = new ConnectParam();
        }

        [DataMember(Name = "connectparam", Order = 2, IsRequired = true)]
        public ConnectParam ConnectParam { get; set; }

        protected override void ReadElement(XmlReader reader)
        {
            switch (reader.LocalName)
            {
                case "connectparam":
                    // Replaces the instance created in the constructor with the one read from the
                    // stream.
                    ConnectParam = XmlHelper.ReadXml<ConnectParam>(reader);
                    break;

                default:
                    base.ReadElement(reader);
                    break;
            }
        }

        protected override void WriteInnerXml(XmlWriter writer)
        {
            ConnectParam.WriteXml(writer);
        }
    }

    /// <summary>
    /// Reply to connectupdate, with the same connected and errorreason pair as ConnectResponse and
    /// nothing else.
    /// </summary>
    [DataContract]
    [MethodResponse("connectupdate")]
    public class ConnectUpdateResponse : MethodResponse
    {
        public ConnectUpdateResponse()
            : base("connectupdate")
        {
        }

        [DataMember(Name = "connected", Order = 2, IsRequired = true)]
        public bool Connected { get; set; }

        [DataMember(Name = "errorreason", Order = 3, EmitDefaultValue = false)]
        public string ErrorReason { get; set; }

        protected override void ReadElement(XmlReader reader)
        {
            switch (reader.LocalName)
            {
                case "connected":
                    Connected = XmlHelper.ReadYesNoElement(reader);
                    break;

                case "errorreason":
                    ErrorReason = XmlHelper.ReadOptionalStringElement(reader);
                    break;

                default:
                    base.ReadElement(reader);
                    break;
            }
        }

        protected override void WriteInnerXml(XmlWriter writer)
        {
            XmlHelper.WriteYesNoElement(writer, "connected", Connected);
            XmlHelper.WriteOptionalElement(writer, "errorreason", ErrorReason);
        }
    }
}
