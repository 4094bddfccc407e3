using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Xml.Serialization;

namespace VideoOS.Common.Integration.DeviceDiscovery
{
    /// <summary>
    /// Contains information about a discovered network hardware
    /// </summary>
    public class Discovery
    {
        /// <summary>
        /// Port used for no Http port.
        /// </summary>
        public const ushort NoPort = 0;

        /// <summary>
        /// Address to the device. <br/>
        /// Depending on configuration of the device the address string can be an IP-address (e.g. 192.168.0.1) or an hostname (e.g. hardware12343.mynetwork.local)
        /// </summary>
        [XmlElement("IpAddress")]
        public string Address { get; set; }

        /// <summary>
        /// Discovery process has validated the information. (This is equal to combining DriverScanTask.HardwareComparewith default credentials + DriverScanTask.HardwareConnect)
        /// </summary>
        [XmlElement("Validated")]
        public bool Validated { get; set; }

        /// <summary>
        /// Http port used to communicate with the device.
        /// </summary>
        [XmlElement("Port")]
        public ushort Port { get; set; }

        /// <summary>
        /// Device should be registered with://https:// instead of //http:// (where //http:// uses the port property and //https:// use the SecurePort port property).
        /// </summary>
        [XmlElement("UseSecurePort")]
        public bool UseSecurePort { get; set; }

        /// <summary>
        /// Https port used to communicate with the device. This is only valid if SecurePort is True.
        /// </summary>
        [XmlElement("SecurePort")]
        public ushort SecurePort { get; set; }

        /// <summary>
        /// Number of driver that detected and validated the device.
        /// </summary>
        [XmlElement("DeviceId")]
        public int DriverNumber { get; set; }

        /// <summary>
        /// Filename of driver .dll that detected and validated the device.
        /// </summary>
        [XmlElement("DllName")]
        public string DllName { get; set; }

        /// <summary>
        /// Device module name (as used in a connection string)
        /// </summary>
        [XmlElement("DeviceTypeStr")]
        public string DeviceModelName { get; set; }

        /// <summary>
        /// Device module name (as used in a connection string) plus ending string that indicates if it is ONVIF or PSIA device
        /// </summary>
        public string DeviceModelNameWithEnding
        {
            // The suffix is chosen only by driver number: 402 and 407 give " (ONVIF)", 403 and 404
            // give " (PSIA)". For example, model X with driver 402 becomes "X (ONVIF)". Any other
            // number returns DeviceModelName unchanged, which may be null.
            get
            {
                string ending;
                switch (DriverNumber)
                {
                    case 402:
                    case 407:
                        ending = "ONVIF";
                        break;
                    case 403:
                    case 404:
                        ending = "PSIA";
                        break;
                    default:
                        return DeviceModelName;
                }
                // The invariant culture keeps the formatted text independent of the thread
                // culture.
                return String.Format(CultureInfo.InvariantCulture, "{0} ({1})", DeviceModelName, ending);
            }
        }

        /// <summary>
        /// User name used to login to the device.
        /// </summary>
        [XmlElement("UserName")]
        public string UserName { get; set; }

        /// <summary>
        /// Password used to login to the device.
        /// </summary>
        [XmlElement("Password")]
        public string Password { get; set; }

        /// <summary>
        /// Device MAC address. This is not validated if the information present here comes from a discovery source that was not using the driver itself, but e.g. an ONVIF Probe request.
        /// </summary>
        [XmlElement("MAC")]
        public string MacAddress { get; set; }

        /// <summary>
        /// Device product (hardware) name. This is not validated if the information present here comes from a discovery source that was not using the driver itself, but e.g. an ONVIF Probe request.
        /// </summary>
        [XmlElement("Product")]
        public string Product { get; set; }

        /// <summary>
        /// Device MAC exists check.<br/>
        /// Driver supports conventions where the MAC address should either not exist anywhere (MaxExistsGlobal will be false), or exist in combination / indicating the device type (MacExistsLocal will be true)
        /// </summary>
        [XmlElement("MacExistsGlobal")]
        public bool MacExistsGlobal { get; set; }

        /// <summary>
        /// Device MAC exists check.<br/>
        /// Driver supports conventions where the MAC address should either not exist anywhere (MaxExistsGlobal will be false), or exist in combination / indicating the device type (MacExistsLocal will be true)
        /// </summary>
        [XmlElement("MacExistsLocal")]
        public bool MacExistsLocal { get; set; }

        /// <summary>
        /// Device manufacturer assigned Id. This is not validated if the information present here comes from a discovery source that was not using the driver itself, but e.g. an ONVIF Probe request.
        /// </summary>
        [XmlElement("Id")]
        public string ManufacturerId { get; set; }

        /// <summary>
        /// Driver specific custom data, that should be the same for all instances of the device driver (serial number, mac-address or similar) and it is never sent to external discovery sources (like ONVIF Probe).
        /// </summary>
        [XmlElement("CustomData")]
        public string CustomData { get; set; }

        /// <summary>
        /// Indicates if the validated device is recognized as a partner device, from a maintained list.
        /// </summary>
        [XmlElement("IsHomeSite")]
        public bool IsHomeSite { get; set; }

        /// <summary>
        /// Serialize/Deserialize OutputParameters class (unless null).
        /// </summary>
        [XmlElement("OutParams")]
        public string OutputParametersRaw
        {
            // A null OutputParameters is written as an empty string, so the element is always
            // present in the xml.
            get => OutputParameters?.ToJson() ?? string.Empty;
            // A missing value is passed on as an empty string, so FromJson never receives null.
            // The object is rebuilt on each assignment.
            set => OutputParameters = DiscoveryOutputParameters.FromJson(value ?? string.Empty);
        }

        /// <summary>
        /// Additional output parameters from this device scan. This class can be extended by adding new properties while still being backwards compatible with any changes. New properties will only be serialized/deserialized if non-default (e.g. non-null).
        /// </summary>
        [XmlIgnore]
        public DiscoveryOutputParameters OutputParameters { get; set; }

        /// <summary>
        /// Create a Discovery Instance.
        /// </summary>
        public Discovery()
        {
        }
    }

    /// <summary>
    /// A Collection of Discovery's
    /// </summary>
    public class DiscoveryCollection : Collection<Discovery>
    {
        /// <summary>
        /// Add a Discovery
        /// </summary>
        /// <param name="address">Address to the device. <br/>
        /// Depending on configuration of the device the address string can be an IP-address (e.g. 192.168.0.1) or an hostname (e.g. hardware12343.mynetwork.local)</param>
        /// <param name="port">Http port used to communicate with the device.</param>
        /// <param name="useSecurePort">Device should be registered with://https:// instead of //http:// (where //http:// uses the port property and //https:// use the SecurePort port property).</param>
        /// <param name="securePort">Https port used to communicate with the device. This is only valid if SecurePort is True.</param>
        /// <param name="driverNumber">Number of driver that detected and validated the device.</param>
        /// <param name="driverName">Device module name (as used in a connection string)</param>
        /// <param name="dllName">Filename of driver .dll that detected and validated the device.</param>
        /// <returns>The added Discovery</returns>
        public Discovery Add(string address, ushort port, bool useSecurePort, ushort securePort, int driverNumber, string driverName, string dllName)
        {
            // This overload always marks the entry as not validated and leaves the credentials,
            // MAC address and output parameters null.
            Discovery d = new Discovery()
            {
                Address = address,
                Port = port,
                UseSecurePort = useSecurePort,
                SecurePort = securePort,
                DriverNumber = driverNumber,
                DeviceModelName = driverName,
                DllName = dllName,
                Validated = false
            };

            // Returns the added instance so the caller can fill in further fields in place.
            Add(d);
            return d;
        }

        /// <summary>
        /// Add a Discovery
        /// </summary>
        /// <param name="address">Address to the device. <br/>
        /// Depending on configuration of the device the address string can be an IP-address (e.g. 192.168.0.1) or an hostname (e.g. hardware12343.mynetwork.local)</param>
        /// <param name="port">Http port used to communicate with the device.</param>
        /// <param name="useSecurePort">Device should be registered with://https:// instead of //http:// (where //http:// uses the port property and //https:// use the SecurePort port property).</param>
        /// <param name="securePort">Https port used to communicate with the device. This is only valid if SecurePort is True.</param>
        /// <param name="driverNumber">Number of driver that detected and validated the device.</param>
        /// <param name="driverName">Device module name (as used in a connection string)</param>
        /// <param name="dllName">Filename of driver .dll that detected and validated the device.</param>
        /// <param name="userName">User name used to login to the device.</param>
        /// <param name="password">Password used to login to the device.</param>
        /// <param name="macAddress">Device MAC address. This is not validated if the information present here comes from a discovery source that was not using the driver itself, but e.g. an ONVIF Probe request.</param>
        /// <param name="product">Device product (hardware) name. This is not validated if the information present here comes from a discovery source that was not using the driver itself, but e.g. an ONVIF Probe request.</param>
        /// <param name="validated">Discovery process has validated the information. (This is equal to combining DriverScanTask.HardwareComparewith default credentials + DriverScanTask.HardwareConnect)</param>
        /// <param name="outputParameters">Additional output parameters from this device scan.</param>
        /// <returns>The added Discovery</returns>
        public Discovery Add(string address, ushort port, bool useSecurePort, ushort securePort, int driverNumber, string driverName, string dllName, string userName, string password, string macAddress, string product, bool validated, DiscoveryOutputParameters outputParameters)
        {
            Discovery d = new Discovery()
            {
                Address = address,
                Port = port,
                UseSecurePort = useSecurePort,
                SecurePort = securePort,
                DriverNumber = driverNumber,
                DeviceModelName = driverName,
                DllName = dllName,
                UserName = userName,
                Password = password,
                MacAddress = macAddress,
                Product = product,
                Validated = validated,
                OutputParameters = outputParameters
            };

            Add(d);
            return d;
        }
    }
}
