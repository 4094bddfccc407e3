using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using VideoOS.Mobile.Portable.Utilities;

namespace VideoOS.Mobile.SDK.Portable.Server.Registration
{
    /// <summary>
    /// Server information that is used during pairing
    /// </summary>
    [XmlRoot(ElementName = "ServerData")]
    public class ServerData
    {
        /// <summary>
        /// Serializer for ServerData xml
        /// </summary>
        public static readonly XmlSerializer Serializer = new XmlSerializer(typeof(ServerData));

        /// <summary>
        /// Server hostname that can be reached either from the internet or inside local network (LAN)
        /// </summary>
        [XmlAttribute(AttributeName = "ComputerName")]
        public string ComputerName { get; set; }

        /// <summary>
        /// HTTP port in local network
        /// </summary>
        [XmlAttribute(AttributeName = "HttpPort")]
        public int HttpPort { get; set; }

        /// <summary>
        /// HTTPS port in local network. Can be used in conjunction with ComputerName
        /// </summary>
        [XmlAttribute(AttributeName = "HttpSecurePort")]
        public int HttpSecurePort { get; set; }

        /// <summary>
        /// The version of the mobile server
        /// </summary>
        [XmlAttribute(AttributeName = "Version")]
        public string ServerVersion { get; set; }

        /// <summary>
        /// Safe Server address
        /// </summary>
        [XmlAttribute(AttributeName = "S")]
        public string S { get; set; }

        /// <summary>
        /// Safe digest token used along with S that is used during pairing step
        /// </summary>
        [XmlAttribute(AttributeName = "T")]
        public string T { get; set; }

        /// <inheritdoc/>
        public override bool Equals(object obj)
        {
            // Any subclass instance passes this check too, so equality is judged only on the
            // fields declared here.
            if (obj is ServerData)
            {
                ServerData compareWith = obj as ServerData;
                // All six values must match, with ordinal string comparison. A null and an empty
                // string count as different.
                return ComputerName == compareWith.ComputerName &&
                    HttpPort == compareWith.HttpPort &&
                    HttpSecurePort == compareWith.HttpSecurePort &&
                    ServerVersion == compareWith.ServerVersion &&
                    S == compareWith.S &&
                    T == compareWith.T;
            }

            return false;
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            // The ports are XORed as raw ints, and fields whose values match cancel out in the
            // XOR. That is fine for hashing because it stays consistent with Equals over the same
            // six fields.
            return (ComputerName?.GetHashCode() ?? 0) ^
                HttpPort ^
                HttpSecurePort ^
                (ServerVersion?.GetHashCode() ?? 0) ^
                (S?.GetHashCode() ?? 0) ^
                (T?.GetHashCode() ?? 0);
        }

        /// <summary>
        /// Serialize the current ServerData to an xml string
        /// </summary>
        /// <returns>Xml string</returns>
        public string ToXml()
        {
            return ToXml(Serializer);
        }

        /// <summary>
        /// Serialize the current ServerData to an xml string
        /// </summary>
        /// <param name="serializer">Xml serializer to use</param>
        /// <returns>Xml string</returns>
        public string ToXml(XmlSerializer serializer)
        {
            // The stream is only read back through ToArray, which stays valid even if the stream
            // is never disposed.
            MemoryStream memStm = new MemoryStream();
            serializer.Serialize(memStm, this);
            // The bytes are decoded as UTF-8 because the serializer's default writer encodes UTF-8
            // to a stream. The result may start with a byte order mark and includes the XML
            // declaration.
            return Encoding.UTF8.GetString(memStm.ToArray(), 0, (int)memStm.Length);
        }

        /// <summary>
        /// Parse a ServerData xml string.
        /// </summary>
        /// <param name="xmlServerData">Xml string ServerData</param>
        /// <returns>The pairing information as a ServerData instance</returns>
        public static ServerData FromXml(string xmlServerData)
        {
            return FromXml(xmlServerData, Serializer);
        }

        /// <summary>
        /// Parse a ServerData xml string.
        /// </summary>
        /// <param name="xmlServerData">Xml string ServerData</param>
        /// <param name="serializer">ServerData xml serializer</param>
        /// <returns>The pairing information as a ServerData instance</returns>
        public static ServerData FromXml(string xmlServerData, XmlSerializer serializer)
        {
            // Encoding back to UTF-8 mirrors ToXml, so XML produced there round-trips through
            // here. A null string makes GetBytes throw.
            using (var memStm = new MemoryStream(Encoding.UTF8.GetBytes(xmlServerData)))
            {
                // The settings are passed so the reader uses the shared restricted parsing options
                // instead of the defaults.
                using (var reader = XmlReader.Create(memStm, SecurityXmlReaderSettings.Settings))
                {
                    // Malformed XML or a wrong root element causes Deserialize to throw
                    // InvalidOperationException. Attributes that are missing keep their defaults,
                    // which are null or 0.
                    return (ServerData)serializer.Deserialize(reader);
                }
            }
        }
    }
}
