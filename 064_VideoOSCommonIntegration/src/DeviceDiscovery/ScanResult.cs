using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace VideoOS.Common.Integration.DeviceDiscovery
{
    /// <summary>
    /// Results from a Scan.
    /// </summary>
    [XmlRoot("ScanResult")]
    public class ScanResult
    {
        /// <summary>
        /// If the scan process has completed
        /// </summary>
        [XmlElement("Completed")]
        public bool Completed { get; set; }

        /// <summary>
        /// Indicates the scan process progress percentage. <br/>
        /// Only valid if the scan request contained several phases or address range.
        /// </summary>
        [XmlElement("Completion")]
        public int Progress { get; set; }

        /// <summary>
        /// Indicates the scan process progress percentage within phase 1 of scan process
        /// </summary>
        [XmlElement("Phase1Completion")]
        public int Phase1Progress { get; set; }

        /// <summary>
        /// Indicates the scan process progress percentage within phase 2 of scan process
        /// </summary>
        [XmlElement("Phase2Completion")]
        public int Phase2Progress { get; set; }

        /// <summary>
        /// Indicates the scan process progress percentage within phase 3 of scan process
        /// </summary>
        [XmlElement("Phase3Completion")]
        public int Phase3Progress { get; set; }

        /// <summary>
        /// Indicates the scan process phase (1, 2 or 3)
        /// </summary>
        [XmlElement("Phase")]
        public ushort CurrentPhase { get; set; }

        /// <summary>
        /// Indicates the address currently being processed. <br/>
        /// Only valid if the scan request contained several phases or address range.
        /// </summary>
        [XmlElement("LastIpAddress")]
        public string LastAddress { get; set; }

        /// <summary>
        /// Indicates the port currently being processed. <br/>
        /// Only valid if the scan request contained several phases or address range.
        /// </summary>
        [XmlElement("LastPort")]
        public ushort LastPort { get; set; }

        /// <summary>
        /// The discovered hardwares. <br/>
        /// Only valid if the scan is canceled or completed.
        /// </summary>
        [XmlElement("Discovery")]
        public DiscoveryCollection DiscoveredHardware { get; set; }

        /// <summary>
        /// The unknown active addresses found.<br/>
        /// These were answering the scan process but could not be identified as a known network device. 
        /// This can indicate that there are known network devices that will not be detected by this scanner, or it might be known devices that has been setup in a way or exists in a network configuration making it impossible for scanner to access and identify them.
        /// </summary>
        [XmlElement("UnknownActiveAddress")]
        public Collection<string> UnknownActiveAddresses { get; set; }

        /// <summary>
        /// Serialize the result to an xml string. Password in the xml will be unencrypted!
        /// </summary>
        /// <returns>The xml string</returns>
        public string ToXml()
        {
            // Discovery passwords are written as plain text.
            return XmlSerializationHelper.ToXml(this);
        }

        /// <summary>
        /// Serialize the result to an xml string. Password in the xml will always be empty.
        /// </summary>
        /// <returns>the xml string</returns>
        public string ToXmlRemovePasswords()
        {
            XmlDocument xmlDocument = new XmlDocument();
            // The Discovery collection can be null here, because the constructor shown does not
            // create it; in that case no Discovery elements are written.
            xmlDocument.LoadXml(ToXml());
            // remove passwords
            XmlNodeList nodes = xmlDocument.SelectNodes("ScanResult/Discovery/Password");
            if (nodes != null)
            {
                foreach (XmlNode node in nodes)
                {
                    node.InnerText = string.Empty;
                }
            }

            // convert to string
            using (StringWriter stringWriter = new StringWriter(CultureInfo.InvariantCulture))
            using (XmlTextWriter xmlTextWriter = new XmlTextWriter(stringWriter))
            {
                xmlTextWriter.Formatting = Formatting.Indented;
                xmlDocument.WriteTo(xmlTextWriter);
                return stringWriter.ToString();
            }
        }

        /// <summary>
        /// Deserialize an xml string back to ScanResult.
        /// </summary>
        /// <param name="xml">The xml string</param>
        /// <returns>The outcome ScanResult</returns>
        public static ScanResult FromXml(string xml)
        {
            return XmlSerializationHelper.FromXml<ScanResult>(xml);
        }
    }
}
