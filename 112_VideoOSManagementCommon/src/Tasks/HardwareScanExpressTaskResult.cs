using System.Globalization;
using System.Xml.Serialization;

namespace VideoOS.Management.Common.Tasks
{
    [XmlRoot("Result")]
    public class HardwareScanExpressTaskResult
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="HardwareScanExpressTaskResult"/> class.
        /// </summary>
        public HardwareScanExpressTaskResult() { }

        /// <summary>
        /// Gets or sets the hardware scan results.
        /// </summary>
        /// <value>The hardware scan results.</value>
        [XmlArray("HardwareScanResults")]
        public HardwareScanResult[] HardwareScanResults { get; set; }

        /// <summary>
        /// Serializes this <see cref="HardwareScanExpressTaskResult"/> object to an XML string
        /// </summary>
        /// <returns>An XML string containing the result</returns>
        public string ToXml()
        {
            return XmlSerializationHelper.ToXml(this);
        }

        /// <summary>
        /// Deserializes an <see cref="HardwareScanExpressTaskResult"/> object from an XML string
        /// </summary>
        /// <param name="xml">The XML containing the result</param>
        /// <returns>An <see cref="HardwareScanExpressTaskResult"/> object</returns>
        public static HardwareScanExpressTaskResult FromXml(string xml)
        {
            return XmlSerializationHelper.FromXml<HardwareScanExpressTaskResult>(xml);
        }
    }

    /// <summary>
    /// This shares the root name "Result" with the other results, while its fields sit directly
    /// under the root rather than in an array.
    /// </summary>
    [XmlRoot("Result")]
    public class HardwareScanTaskResult : HardwareScanResult
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="HardwareScanTaskResult"/> class.
        /// </summary>
        public HardwareScanTaskResult() { }

        /// <summary>
        /// Serializes this <see cref="HardwareScanTaskResult"/> object to an XML string
        /// </summary>
        /// <returns>An XML string containing the result</returns>
        public string ToXml()
        {
            return XmlSerializationHelper.ToXml(this);
        }

        /// <summary>
        /// Deserializes an <see cref="HardwareScanTaskResult"/> object from an XML string
        /// </summary>
        /// <param name="xml">The XML containing the result</param>
        /// <returns>An <see cref="HardwareScanTaskResult"/> object</returns>
        public static HardwareScanTaskResult FromXml(string xml)
        {
            return XmlSerializationHelper.FromXml<HardwareScanTaskResult>(xml);
        }
    }

    /// <summary>
    /// The typed properties parse their string fields when read. A missing or non-numeric Port or
    /// HardwareDriverId, or a value other than "True" or "False" in a flag field, throws on read
    /// rather than when the XML is deserialized.
    /// </summary>
    public class HardwareScanResult
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="HardwareScanResult"/> class.
        /// </summary>
        public HardwareScanResult() { }

        /// <summary>
        /// Gets or sets the hardware driver id.
        /// </summary>
        /// <value>The hardware driver id.</value>
        [XmlElement("HardwareDriverId", DataType = "string")]
        public string InternalHardwareDriverId { get; set; }

        /// <summary>
        /// Gets or sets the hardware driver id.
        /// </summary>
        /// <value>The hardware driver id.</value>
        [XmlIgnore]
        public int HardwareDriverId { get => int.Parse(InternalHardwareDriverId, CultureInfo.InvariantCulture); set => InternalHardwareDriverId = value.ToString(CultureInfo.InvariantCulture); }

        /// <summary>
        /// Gets or sets the name of the user.
        /// </summary>
        /// <value>The name of the user.</value>
        [XmlElement("UserName", DataType = "string")]
        public string InternalUserName { get; set; }

        /// <summary>
        /// Gets or sets the name of the user.
        /// </summary>
        /// <value>The name of the user.</value>
        [XmlIgnore]
        public string UserName { get => InternalUserName; set => InternalUserName = value; }

        /// <summary>
        /// Gets or sets the password.
        /// </summary>
        /// <value>The password.</value>
        [XmlElement("Password", DataType = "string")]
        public string InternalPassword { get; set; }

        /// <summary>
        /// Gets or sets the password.
        /// </summary>
        /// <value>The password.</value>
        [XmlIgnore]
        public string Password { get => InternalPassword; set => InternalPassword = value; }

        /// <summary>
        /// Gets or sets a value indicating whether [password encrypted].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [password encrypted]; otherwise, <c>false</c>.
        /// </value>
        [XmlElement("PasswordEncrypted", DataType = "string")]
        public string InternalPasswordEncrypted { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [password encrypted].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [password encrypted]; otherwise, <c>false</c>.
        /// </value>
        [XmlIgnore]
        public bool PasswordEncrypted { get => bool.Parse(InternalPasswordEncrypted); set => InternalPasswordEncrypted = value.ToString(CultureInfo.InvariantCulture); }

        /// <summary>
        /// Gets or sets a value indicating whether [mac exists globaly].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [mac exists globaly]; otherwise, <c>false</c>.
        /// </value>
        [XmlElement("MacExistsGlobal", DataType = "string")]
        public string InternalMacExistsGlobal { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [mac exists globaly].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [mac exists globaly]; otherwise, <c>false</c>.
        /// </value>
        [XmlIgnore]
        public bool MacExistsGlobal { get => bool.Parse(InternalMacExistsGlobal); set => InternalMacExistsGlobal = value.ToString(CultureInfo.InvariantCulture); }

        /// <summary>
        /// Gets or sets a value indicating whether [mac exists locaaly].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [mac exists locaaly]; otherwise, <c>false</c>.
        /// </value>
        [XmlElement("MacExistsLocal", DataType = "string")]
        public string InternalMacExistsLocal { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [mac exists locaaly].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [mac exists locaaly]; otherwise, <c>false</c>.
        /// </value>
        [XmlIgnore]
        public bool MacExistsLocal { get => bool.Parse(InternalMacExistsLocal); set => InternalMacExistsLocal = value.ToString(CultureInfo.InvariantCulture); }

        /// <summary>
        /// Gets or sets the mac address.
        /// </summary>
        /// <value>The mac address.</value>
        [XmlElement("MacAddress", DataType = "string")]
        public string InternalMacAddress { get; set; }

        /// <summary>
        /// Gets or sets the mac address.
        /// </summary>
        /// <value>The mac address.</value>
        [XmlIgnore]
        public string MacAddress { get => InternalMacAddress; set => InternalMacAddress = value; }

        /// <summary>
        /// Gets or sets the address.
        /// </summary>
        /// <value>The address.</value>
        [XmlElement("IpAddress")]
        public string InternalAddress { get; set; }

        /// <summary>
        /// Gets or sets the address.
        /// </summary>
        /// <value>The address.</value>
        [XmlIgnore]
        public string Address { get => InternalAddress; set => InternalAddress = value; }

        /// <summary>
        /// Gets or sets the port.
        /// </summary>
        /// <value>The port.</value>
        [XmlElement("Port", DataType = "string")]
        public string InternalPort { get; set; }

        /// <summary>
        /// Gets or sets the port.
        /// </summary>
        /// <value>The port.</value>
        [XmlIgnore]
        public int Port { get => int.Parse(InternalPort, CultureInfo.InvariantCulture); set => InternalPort = value.ToString(CultureInfo.InvariantCulture); }

        /// <summary>
        /// Gets or sets a value indicating whether this 
        /// <see cref="HardwareScanResult"/> is validated.
        /// </summary>
        [XmlElement("Validated", DataType = "string")]
        public string InternalValidated { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this 
        /// <see cref="HardwareScanResult"/> is validated.
        /// </summary>
        [XmlIgnore]
        public bool Validated { get => bool.Parse(InternalValidated); set => InternalValidated = value.ToString(CultureInfo.InvariantCulture); }

        /// <summary>
        /// Gets or sets a discovery error.
        /// </summary>
        /// <value>The discovery error.</value>
        [XmlElement("InternalDiscoveryError", DataType = "string")]
        public string InternalDiscoveryError { get; set; }

        /// <summary>
        /// Gets or sets a discovery error.
        /// </summary>
        /// <value>The discovery error.</value>
        [XmlIgnore]
        public string DiscoveryError { get => InternalDiscoveryError; set => InternalDiscoveryError = value; }
    }
}
