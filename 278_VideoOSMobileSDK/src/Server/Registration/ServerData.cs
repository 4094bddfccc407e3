using System;
using System.IO;
using System.Text;
using System.Xml.Serialization;

namespace VideoOS.Mobile.SDK.Server.Registration
{
    /// <summary>
    /// Contract for registration data.
    /// </summary>
    [XmlRoot(ElementName = "ServerData")]
    public class ServerData
    {
        /// <summary>
        /// The computer name of the server that is providing this mobile functionality.
        /// </summary>
        [XmlAttribute(AttributeName = "ComputerName")]
        public string ComputerName { get; set; }

        /// <summary>
        /// The http port for the server if Use secure connection is NOT set.
        /// </summary>
        [XmlAttribute(AttributeName = "HttpPort")]
        public int HttpPort { get; set; }

        /// <summary>
        /// The HTTPS port for the server if Use secure connection is set.
        /// </summary>
        [XmlAttribute(AttributeName = "HttpSecurePort")]
        public int HttpSecurePort { get; set; }

        /// <summary>
        /// Which version of the registration data are you using.
        /// </summary>
        [XmlAttribute(AttributeName = "Version")]
        public string ServerVersion { get; set; }

        /// <summary>
        /// The S parameter in the URL.
        /// </summary>
        [XmlAttribute(AttributeName = "S")]
        public string S { get; set; }

        /// <summary>
        /// The T parameter in the URL. 
        /// </summary>
        [XmlAttribute(AttributeName = "T")]
        public string T { get; set; }

        /// <summary>
        /// Compare two registration elements.
        /// </summary>
        /// <param name="obj">Object to compare with.</param>
        /// <returns>Are they equal.</returns>
        public override bool Equals(object obj)
        {
            // Every field must match, including S and T, for two registrations to be equal.
            if (obj is ServerData)
            {
                ServerData other = obj as ServerData;
                return ComputerName == other.ComputerName &&
                    HttpPort == other.HttpPort &&
                    HttpSecurePort == other.HttpSecurePort &&
                    ServerVersion == other.ServerVersion &&
                    S == other.S && T == other.T;
            }
            return false;
        }

        /// <summary>
        /// Compute hash code for registration element.
        /// </summary>
        /// <returns>Hash code.</returns>
        public override int GetHashCode()
        {
            // A null ComputerName, ServerVersion, S or T contributes 0, matching Equals, which
            // compares nulls without error. Ports are mixed in by XOR, so equal values cancel;
            // e.g. HttpPort 80 and HttpSecurePort 80 add nothing.
            return (ComputerName == null ? 0 : ComputerName.GetHashCode())
                ^ HttpPort
                ^ HttpSecurePort
                ^ (ServerVersion == null ? 0 : ServerVersion.GetHashCode())
                ^ (S == null ? 0 : S.GetHashCode())
                ^ (T == null ? 0 : T.GetHashCode());
        }

        /// <summary>
        /// Serialize.
        /// For single serialization.
        /// </summary>
        /// <returns>XML string.</returns>
        public string ToXml()
        {
            // A new serializer per call; the overload taking a serializer lets many calls share
            // one.
            var ser = new XmlSerializer(GetType());
            return ToXml(ser);
        }

        /// <summary>
        /// Serialize.
        /// For use for multi-serialization.
        /// </summary>
        /// <param name="serializer">XML serializer for this type.</param>
        /// <returns>XML string.</returns>
        public string ToXml(XmlSerializer serializer)
        {
            var mem = new MemoryStream();
            serializer.Serialize(mem, this);
            // The UTF-8 bytes are decoded as they are, so any byte order mark the serializer
            // writes stays at the start of the string.
            return Encoding.UTF8.GetString(mem.ToArray());
        }

        /// <summary>
        /// Deserialize.
        /// For single deserialization.
        /// </summary>
        /// <param name="xmlServerData">XML serialized string.</param>
        /// <returns>Registration element.</returns>
        public static ServerData FromXml(string xmlServerData)
        {
            var ser = new XmlSerializer(typeof(ServerData));
            return FromXml(xmlServerData, ser);
        }

        /// <summary>
        /// Deserialize.
        /// For use for multi-serialization.
        /// </summary>
        /// <param name="xmlServerData">XML serialized string.</param>
        /// <param name="serializer">XML serializer for this type.</param>
        /// <returns>Registration element.</returns>
        public static ServerData FromXml(string xmlServerData, XmlSerializer serializer)
        {
            // Round-trips through UTF-8 bytes so the serializer reads the same encoding ToXml
            // produced.
            var bytes = Encoding.UTF8.GetBytes(xmlServerData);
            var mem = new MemoryStream(bytes);
            var obj = (ServerData)serializer.Deserialize(mem);
            return obj;
        }
    }
}
