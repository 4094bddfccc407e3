/*
 * Serializes and parses the connect method call and its nested client capabilities element. Each
 * property is read from the element whose local name matches. Properties are written back in the
 * fixed order username, password, cameraid, alwaysstdjpeg, connectparam, clientcapabilities, which
 * follows the DataMember Order values. Elements the call does not know go to the base class
 * reader, while unknown capability elements are skipped.
 */
using System;
using System.Runtime.Serialization;
using System.Xml;

namespace Calbevia.AxWrapper.ImageServer
{
    /// <summary>
    /// Connects the session to a device: the camera, the connection parameters with the token,
    /// and the client's capabilities; an Enterprise recorder also takes the user's name and
    /// password.
    /// </summary>
    [DataContract]
    [MethodCall("connect")]
    public class ConnectCall : MethodCall
    {
        public ConnectCall()
            : base("connect") { }

        [DataMember(Name = "username", Order = 2, EmitDefaultValue = false)]
        public string Username { get; set; }

        [DataMember(Name = "password", Order = 3, EmitDefaultValue = false)]
        public string Password { get; set; }

        [DataMember(Name = "cameraid", Order = 4, IsRequired = true)]
        public string CameraId { get; set; }

        [DataMember(Name = "alwaysstdjpeg", Order = 5, EmitDefaultValue = false)]
        public bool? AlwaysStandardJpeg { get; set; }

        [DataMember(Name = "connectparam", Order = 6, EmitDefaultValue = false)]
        public ConnectParam ConnectParam { get; set; }

        [DataMember(Name = "clientcapabilities", Order = 7, EmitDefaultValue = false)]
        public ClientCapabilities ClientCapabilities { get; set; }

        protected override void ReadElement(XmlReader reader)
        {
            // Dispatch is by local name only, so a matching element is taken whatever its
            // namespace.
            switch (reader.LocalName)
            {
                case "username":
                    Username = XmlHelper.ReadOptionalStringElement(reader);
                    break;
                case "password":
                    Password = XmlHelper.ReadOptionalStringElement(reader);
                    break;
                case "cameraid":
                    // cameraid is read as a required string, unlike the optional fields around it.
                    CameraId = reader.ReadElementString();
                    break;
                case "alwaysstdjpeg":
                    AlwaysStandardJpeg = XmlHelper.ReadOptionalYesNoElement(reader);
                    break;
                case "connectparam":
                    ConnectParam = XmlHelper.ReadXml<ConnectParam>(reader);
                    break;
                case "clientcapabilities":
                    ClientCapabilities = XmlHelper.ReadXml<ClientCapabilities>(reader);
                    break;
                default:
                    // Names this class does not handle go to the base class reader.
                    base.ReadElement(reader);
                    break;
            }
        }

        protected override void WriteInnerXml(XmlWriter writer)
        {
            XmlHelper.WriteOptionalElement(writer, "username", Username);
            XmlHelper.WriteOptionalElement(writer, "password", Password);
            // Unlike the optional elements, cameraid is written unconditionally, matching its
            // IsRequired mark.
            writer.WriteElementString("cameraid", CameraId);
            XmlHelper.WriteOptionalYesNoElement(writer, "alwaysstdjpeg", AlwaysStandardJpeg);
            XmlHelper.WriteOptionalXml(writer, ConnectParam);
            XmlHelper.WriteOptionalXml(writer, ClientCapabilities);
        }
    }

    /// <summary>
    /// What the client can take from the image server, as yes/no elements of
    /// "clientcapabilities": the privacy mask and multipart data.
    /// </summary>
    [DataContract(Name = "clientcapabilities")]
    public class ClientCapabilities : System.Xml.Serialization.IXmlSerializable
    {
        [DataMember(Name = "privacymask", Order = 0, EmitDefaultValue = false)]
        public bool? PrivacyMask { get; set; }

        [DataMember(Name = "multipartdata", Order = 1, EmitDefaultValue = false)]
        public bool? MultipartData { get; set; }

        public System.Xml.Schema.XmlSchema GetSchema()
        {
            // No schema is offered, which IXmlSerializable allows implementers to do.
            return null;
        }

        /// <summary>
        /// Other capabilities that a peer writes are skipped.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            // Depth is taken before moving, so the loop below can stop once the reader returns to
            // the level of the clientcapabilities element itself.
            var depth = reader.Depth;
            // An empty clientcapabilities element has no end tag. ReadStartElement already moves
            // past it, the loop does not run, and ReadEndElement must be skipped.
            var isEmpty = reader.MoveToContent() == XmlNodeType.Element && reader.IsEmptyElement;
            reader.ReadStartElement("clientcapabilities");
            // With one privacymask child, the loop reads that child at depth + 1, then stops at
            // the closing clientcapabilities tag, whose depth equals the start depth.
            while (reader.Depth > depth && reader.IsStartElement())
            {
                switch (reader.LocalName)
                {
                    case "privacymask":
                        PrivacyMask = XmlHelper.ReadOptionalYesNoElement(reader);
                        break;
                    case "multipartdata":
                        MultipartData = XmlHelper.ReadOptionalYesNoElement(reader);
                        break;
                    default:
                        // Skip consumes the whole unknown element, children included, so the loop
                        // stays aligned on the next sibling.
                        reader.Skip();
                        break;
                }
            }
            if (!isEmpty)
            {
                reader.ReadEndElement();
            }
        }

        public void WriteXml(XmlWriter writer)
        {
            // Writes its own wrapper element, matching ReadXml, which expects to consume it.
            writer.WriteStartElement("clientcapabilities");
            XmlHelper.WriteOptionalYesNoElement(writer, "privacymask", PrivacyMask);
            XmlHelper.WriteOptionalYesNoElement(writer, "multipartdata", MultipartData);
            writer.WriteEndElement();
        }
    }
}
