using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using VideoOS.Mobile.Portable.Utilities;

namespace VideoOS.Mobile.Portable.Upnp
{
    /// <summary>
    /// The Mobile Server description.
    /// </summary>
    public class MobileServiceDescription
    {
        /// <summary>
        /// The UPnP mobile server device friendly name displayed.
        /// </summary>
        public static string MobileServerNameUpnpServiceDescription = "Exampleco VMS Mobile Server";

        /// <summary>
        /// The UPnP company short symbol.
        /// </summary>
        public static string CompanyShortNameUpnpServiceDescription = "Exampleco";

        /// <summary>
        /// The device description URL format
        /// </summary>
        public const string DeviceDescriptionPath = "/deviceDesc.xml";

        /// <summary>
        /// The Mobile Service Token.
        /// </summary>
        public static readonly Guid MobileServiceToken = new Guid("9C61B882-C240-424B-AD49-96B46E3B54F9");

        /// <summary>
        /// The device type, used for identifying the root - http://upnp.org/specs/arch/UPnP-arch-DeviceArchitecture-v1.0.pdf
        /// </summary>
        public static readonly string MobileServerDeviceType =
            string.Format("urn:{0}:device:{1}:1", CompanyShortNameUpnpServiceDescription,
                MobileServerNameUpnpServiceDescription);

        /// <summary>
        /// UDN (Unique Device Name) with embedded ISA Service Token.
        /// </summary>
        public static readonly string MobileServerUidFormt = MobileServiceToken + "-{0}";
    }

    /// <summary>
    /// Root of the UPnP device description document. XmlSerializer writes elements in property
    /// declaration order, so reordering properties here or in Device changes the output. As a
    /// worked format, string.Format(UdnFormat, id) gives "uuid:" followed by id, and
    /// UsnFormatRootDevice appends "::upnp:rootdevice" to its argument.
    /// </summary>
    [XmlRoot("root", Namespace = "urn:schemas-upnp-org:device-1-0")]
    public class UpnpDeviceDescription
    {
        /// <summary>
        /// The format used to describe a device type, used in conjunction with the company short name symbol and the friendly device name.
        /// e.g. urn:{company}:device:{device name}:1
        /// </summary>
        public const string DeviceTypeFormat = "urn:{0}:device:{1}:1";

        /// <summary>
        /// The UPnP mobile server device friendly name displayed.
        /// </summary>
        public const string DeviceFriendlyNameFormat = "{0} Server {1}";

        /// <summary>
        /// The format used for the UDN - uuid:MobileServiceToken - MobileInterfaceToken.
        /// </summary>
        public const string UdnFormat = "uuid:{0}";

        /// <summary>
        /// the format used to declare the device type OC
        /// </summary>
        public const string UsnFormatRootDevice = "{0}::upnp:rootdevice";

        public UpnpDeviceDescription()
        {
            // A new description always carries spec version 1.0. Deserializing overwrites it only
            // when the document has a specVersion element.
            SpecVersion = new SpecVersion();
        }

        [XmlElement("specVersion")]
        public SpecVersion SpecVersion { get; set; }

        [XmlElement("device")]
        public Device Device { get; set; }
    }

    public class SpecVersion
    {
        /// <summary>
        /// These defaults are what gets written; a parsed document may carry other values.
        /// </summary>
        private const int SpecVersionMajor = 1;
        private const int SpecVersionMinor = 0;

        public SpecVersion()
        {
            Major = SpecVersionMajor;
            Minor = SpecVersionMinor;
        }

        [XmlElement("major")]
        public int Major { get; set; }

        [XmlElement("minor")]
        public int Minor { get; set; }
    }

    public class Device
    {

        [XmlElement("deviceType")]
        public string DeviceType { get; set; }

        [XmlElement("friendlyName")]
        public string FriendlyName { get; set; }

        [XmlElement("manufacturer")]
        public string Manufacturer { get; set; }

        [XmlElement("manufacturerURL")]
        public string ManufacturerUrl { get; set; }

        [XmlElement("modelDescription")]
        public string ModelDescription { get; set; }

        [XmlElement("modelName")]
        public string ModelName { get; set; }

        [XmlElement("modelNumber")]
        public string ModelNumber { get; set; }

        [XmlElement("modelURL")]
        public string ModelUrl { get; set; }

        [XmlElement("presentationURL")]
        public string PresentationUrl
        {
            // Each read writes Address into the builder's host, so a later change to Address shows
            // up on the next read. Returns an empty string until a presentation URL has been
            // parsed.
            get
            {
                if (PresentationUrlFormat != null)
                {
                    PresentationUrlFormat.Host = Address;
                    return PresentationUrlFormat.ToString();
                }
                return string.Empty;
            }
            set
            {
                // Only an absolute URI is accepted. Null, relative or malformed values are ignored
                // and leave Address and PresentationUrlFormat as they were.
                try
                {
                    var uri = new Uri(value);
                    Address = uri.Host;
                    // Keeps the scheme, port and path of the parsed URL and drops its query and
                    // fragment; the host is filled in from Address on read.
                    PresentationUrlFormat = new UriBuilder(uri.Scheme, "{0}", uri.Port, uri.LocalPath);
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// The device Udn.
        /// </summary>
        [XmlElement("UDN")]
        public string Udn { get; set; }

        [XmlArray("serviceList")]
        [XmlArrayItem("service")]
        public List<UpnpService> ServiceList { get; set; }
        
        /// <summary>
        /// The address of the device.
        /// </summary>
        [XmlIgnore]
        public string Address { get; set; }
        
        /// <summary>
        /// The device presentation url.
        /// </summary>
        [XmlIgnore]
        public UriBuilder PresentationUrlFormat { get; set; }
    }

    public class UpnpService
    {
        [XmlElement("serviceType")]
        public string ServiceType { get; set; }

        [XmlElement("serviceId")]
        public string ServiceId { get; set; }

        /// <summary>
        /// The path to the device control.
        /// </summary>
        [XmlElement("controlURL")]
        public string ControlUrl { get; set; }

        /// <summary>
        /// the path to the device event subscription.
        /// </summary>
        [XmlElement("eventSubURL")]
        public string EventUrl { get; set; }

        /// <summary>
        /// The path to the service description.
        /// </summary>
        [XmlElement("SCPDURL")]
        public string ScpdUrl { get; set; }
    }

    public class UpnpDeviceDescriptionSerializer : IUpnpDeviceDescriptionSerializer
    {
        /// <summary>
        /// The only instance is Instance.
        /// </summary>
        private UpnpDeviceDescriptionSerializer()
        { 
        }

        /// <summary>
        /// Platform serializer that does the work instead of this class when it is set.
        /// </summary>
        public IUpnpDeviceDescriptionSerializer Implementer { private get; set; }

        public string SerializeToString(UpnpDeviceDescription deviceDescription)
        {
            if (Implementer != null)
                return Implementer.SerializeToString(deviceDescription);
            var ns = new XmlSerializerNamespaces();
            // Maps the UPnP device namespace to the empty prefix, so it becomes the default
            // namespace and no other namespace declarations are written.
            ns.Add("", "urn:schemas-upnp-org:device-1-0");

            using (var sw = new EncodedStringWriter())
            {
                _serializer.Serialize(sw, deviceDescription, ns);
                return sw.ToString();
            }
        }

        public UpnpDeviceDescription Deserialize(string description)
        {
            if (Implementer != null)
                return Implementer.Deserialize(description);
            using (var reader = new StringReader(description))
            using (var xmlReader = XmlReader.Create(reader, SecurityXmlReaderSettings.Settings))
            {
                // Malformed or unexpected XML makes XmlSerializer throw InvalidOperationException;
                // nothing is caught here.
                return (UpnpDeviceDescription) _serializer.Deserialize(xmlReader);
            }
        }

        /// <summary>
        /// Built once and shared, since creating an XmlSerializer is costly. Serialize and
        /// Deserialize on one instance may be called from several threads.
        /// </summary>
        private static readonly XmlSerializer _serializer = new XmlSerializer(typeof(UpnpDeviceDescription));

        /// <summary>
        /// Singleton Instance
        /// </summary>
        public static UpnpDeviceDescriptionSerializer Instance { get; } = new UpnpDeviceDescriptionSerializer();
    }
}
