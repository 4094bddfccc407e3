using System.Globalization;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace VideoOS.Common.Integration.DeviceDiscovery
{
    /// <summary>
    /// Configuration settings for hosted scanning functionality in a federated architecture environment.
    /// This class defines device discovery parameters and server connection details used when scanning for devices
    /// that should be hosted by the federated installation.
    /// </summary>
    [XmlRootAttribute("HostScanParameters")]
    public class HostedScanParameters
    {
        /// <summary>
        /// Gets or sets the collection of servers to scan for hosted devices.
        /// </summary>
        [XmlElement("Server")]
        public ServerCollection Servers { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="HostedScanParameters"/> class.
        /// </summary>
        public HostedScanParameters()
        {
            // Created eagerly so callers can add servers at once and an instance built in code
            // serializes with an empty server list.
            Servers = new ServerCollection();
        }

        /// <summary>
        /// Converts the object to its XML representation.
        /// </summary>
        /// <returns>A string containing the XML representation of this object.</returns>
        public string ToXml()
        {
            return XmlSerializationHelper.ToXml(this);
        }

        /// <summary>
        /// Converts the object to an XML representation with sensitive password information removed.
        /// This method serializes the current object to XML format and strips out all password elements
        /// and password attributes to prevent accidental exposure of sensitive information when
        /// exporting or logging configuration data.
        /// </summary>
        /// <returns>
        /// A string containing the XML representation of this object with all passwords removed
        /// for enhanced security. The returned XML maintains its original structure but contains
        /// empty password fields.
        /// </returns>
        /// <exception cref="XmlException">
        /// Thrown when there is an XML parsing error or when the serialization process fails.
        /// This may occur if the object contains invalid data that cannot be properly serialized
        /// to XML format.
        /// </exception>
        /// <example>
        /// <code>
        /// var parameters = new HostedScanParameters();
        /// // ... configure parameters with sensitive password data
        ///
        /// // Get XML with passwords removed for safe logging or export
        /// string safeXml = parameters.ToXmlRemovePasswords();
        ///
        /// Console.WriteLine(safeXml); // Password fields will be empty
        /// </code>
        /// </example>
        /// <remarks>
        /// This method is particularly useful when you need to serialize configuration data for
        /// logging, debugging, or configuration export purposes where protecting sensitive
        /// information is a priority. The method removes passwords from both element text content
        /// and attribute values within the XML structure.
        /// </remarks>
        public string ToXmlRemovePasswords()
        {
            // Works on a serialized copy, so the Password values held by this object and its
            // servers stay untouched.
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(this.ToXml());
            // Clears each server's Password element; the path is tied to the XmlRoot name and the
            // Server element name, so renaming either leaves passwords in the output.
            XmlNodeList nodes = doc.SelectNodes("HostScanParameters/Server/Password");
            if (nodes != null)
            {
                foreach (XmlNode node in nodes)
                {
                    // Empties the text but keeps the element, so the layout still matches what
                    // FromXml expects.
                    node.InnerText = string.Empty;
                }
            }
            // Hardware credentials are written as attributes, so this second query clears the
            // Password attribute on every Hardware item under HardwareCollection.
            nodes = doc.SelectNodes("HostScanParameters/Server/HardwareCollection/Hardware/@Password");
            if (nodes != null)
            {
                foreach (XmlNode node in nodes)
                {
                    node.InnerText = string.Empty;
                }
            }
            // The StringWriter reports UTF-16, so the XML declaration kept in doc says utf-16
            // rather than utf-8.
            using (var writer = new StringWriter(CultureInfo.InvariantCulture))
            {
                using (var xmlTextWriter = new XmlTextWriter(writer))
                {
                    // Indented output differs in whitespace from ToXml even when no password was
                    // present.
                    xmlTextWriter.Formatting = Formatting.Indented;
                    doc.WriteTo(xmlTextWriter);
                    return writer.ToString();
                }
            }
        }

        /// <summary>
        /// Creates a HostedScanParameters instance from its XML representation.
        /// </summary>
        /// <param name="xml">The XML string representing a HostedScanParameters object.</param>
        /// <returns>A new HostedScanParameters instance created from the provided XML.</returns>
        public static HostedScanParameters FromXml(string xml)
        {
            return XmlSerializationHelper.FromXml<HostedScanParameters>(xml);
        }
    }
}
