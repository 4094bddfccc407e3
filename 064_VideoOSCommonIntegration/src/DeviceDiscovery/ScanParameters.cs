using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace VideoOS.Common.Integration.DeviceDiscovery
{
    /// <summary>
    /// Parameters used during a Scan.
    /// </summary>
    [XmlRoot("ScanParameters")]
    public class ScanParameters
    {
        /// <summary>
        /// The collection of address intervals to scan (one or more is required)
        /// </summary>
        [XmlElement("IpAddressInterval")]
        public AddressIntervalCollection AddressIntervals { get; set; }

        /// <summary>
        /// The collection of addresses to not scan (scanners internal list already excludes a number of addresses like e.g. the address of your own computer)
        /// </summary>
        [XmlElement("Exclude")]
        public ExcludeCollection Exclude { get; set; }

        /// <summary>
        /// The collection of Credentials (username, password) that will be used to validate devices.
        /// </summary>
        [XmlElement("Credential")]
        public CredentialCollection Credentials { get; set; }

        /// <summary>
        /// If default credential should be used as username and password during the scan process (the "attempt to work on all devices" credential)
        /// </summary>
        [XmlElement("TryDefaultCredentials")]
        [DefaultValue(true)]
        public bool TryDefaultCredentials { get; set; }

        /// <summary>
        /// The timeout used on all network communication during the scan process.<br/>
        /// Default is 4 seconds.
        /// </summary>
        [XmlElement("TimeOut")]
        [DefaultValue(4)]
        public int TimeoutSeconds { get; set; }

        /// <summary>
        /// Run phase 1 of the scan process (quick scan for default ports)
        /// </summary>
        [XmlElement("RunPhase1")]
        public bool RunPhase1 { get; set; }

        /// <summary>
        /// Run phase 2 of the scan process (more thorough scan - only if phase 1 was not completed)
        /// </summary>
        [XmlElement("RunPhase2")]
        public bool RunPhase2 { get; set; }

        /// <summary>
        /// Run phase 3 of the scan process (scan port specified by IScanTargetCentric, if the driver supports that)
        /// </summary>
        [XmlElement("RunPhase3")]
        public bool RunPhase3 { get; set; }

        /// <summary>
        /// Valid network response must be a ping response
        /// </summary>
        [XmlElement("PingResponseMandatory")]
        [DefaultValue(true)]
        public bool PingResponseMandatory { get; set; }

        /// <summary>
        /// Should the scan process send all drivers through full IP scan, even if driver has specified CentricIP addresses
        /// </summary>
        [XmlElement("AllDriversFullIPScan")]
        [DefaultValue(false)]
        public bool AllDriversFullIPScan { get; set; }

        /// <summary>
        /// Priority assigned to all drivers
        /// Default value is ScanPriority.DefaultPriority aka 0.
        /// Use ScanPriority.PriorityExcludeDriver aka -1 to exclude all drivers with no specific assigned priority from being used in scan process.
        /// * priority a negative value means that the driver will not be included in the scan process.
        /// * priority equal to, or greater than zero, means that the driver will be included in the scan process. Drivers with higher priority will be asked if it is responsible for a device before drivers with lower priority.
        /// * several drivers with the same priority, means they will be asked in random order.
        /// A driver can also be given a priority using the attribute ScanPriority(int priority) on the driver class.
        /// The priorities specified in the list below takes priority over the priority specified on the driver class.
        /// </summary>
        [XmlElement("DefaultPriority")]
        public int DefaultPriority { get; set; }

        /// <summary>
        /// Priorities per driver to use during scan if several drivers detects a device.
        /// </summary>
        [XmlElement("ScanPriority")]
        public ScanPriorityCollection ScanPriorities { get; set; }

        /// <summary>
        /// Should unknown addresses (network servers that responds in a way that is not recognized by the DeviceDetectionService) be returned in ScanResult
        /// </summary>
        [XmlElement("ReturnUnknownActiveAddresses")]
        [DefaultValue(false)]
        public bool ReturnUnknownActiveAddresses { get; set; }

        /// <summary>
        /// Should additional IPv6 communication be done in the scan process<br/>
        /// Default (and the only supported value) is True.
        /// </summary>
        [XmlElement("IPv6")]
        public bool IncludeIPv6 { get; set; }

        /// <summary>
        /// The address schemes of the installed drivers that the scan also covers.
        /// </summary>
        [XmlElement("Schemes")]
        public Schemes Schemes { get; set; }

        /// <summary>
        /// Create a ScanParameters Instance.
        /// </summary>
        public ScanParameters()
        {
            // These values must match the DefaultValue attributes: XmlSerializer omits a member
            // whose value equals its DefaultValue and then relies on the constructor to restore it
            // on load. For example, TimeoutSeconds 4 is not written and comes back as 4.
            AddressIntervals = new AddressIntervalCollection();
            Exclude = new ExcludeCollection();
            Credentials = new CredentialCollection();
            TryDefaultCredentials = true;
            TimeoutSeconds = 4;
            RunPhase1 = false;
            RunPhase2 = false;
            RunPhase3 = false;
            PingResponseMandatory = true;
            AllDriversFullIPScan = false;
            DefaultPriority = ScanPriority.DefaultPriority;
            ScanPriorities = new ScanPriorityCollection();
            // Has no DefaultValue attribute, so it is always written to the xml.
            IncludeIPv6 = true;
            Schemes = new Schemes();
        }

        /// <summary>
        /// Serialize the settings to an xml string.<br/>
        /// Recommendation: Only use this method for debug purposes!
        /// </summary>
        /// <returns>The xml string</returns>
        public string ToXml()
        {
            // Includes plain-text credential passwords.
            return XmlSerializationHelper.ToXml(this);
        }

        /// <summary>
        /// Serialize the settings to an xml string. Password in the xml will always be empty.
        /// </summary>
        /// <returns>the xml string</returns>
        public string ToXmlRemovePasswords()
        {
            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.LoadXml(ToXml());
            // remove passwords
            XmlNodeList nodes = xmlDocument.SelectNodes("ScanParameters/Credential/Password");
            // SelectNodes can return null according to its documentation, so the loop is guarded.
            if (nodes != null)
            {
                foreach (XmlNode node in nodes)
                {
                    // The Password element is kept but emptied, so the xml keeps the same
                    // structure.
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
        /// Deserialize an xml string back to ScanParameters.
        /// </summary>
        /// <param name="xml">The xml string</param>
        /// <returns>The outcome ScanParameters</returns>
        public static ScanParameters FromXml(string xml)
        {
            return XmlSerializationHelper.FromXml<ScanParameters>(xml);
        }
    }
}
