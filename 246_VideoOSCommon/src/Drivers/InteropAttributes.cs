using System;

namespace VideoOS.Common.Drivers
{
    /// <summary>
    /// The classes below are used to define metadata information to driver
    /// components.
    /// Metadata describes the schema version used to implement a component,
    /// and also the method (eg. TCP/UDP) used to pass an event between the
    /// components and to and from the ESP.
    /// </summary>

    /// <summary>
    /// This is the base class in the driver interface used to set meta data
    /// on driver components.
    /// </summary>
    public abstract class InteropAttribute : Attribute
    {
        /// <summary>
        /// Null only when a caller passes a null array to the array constructor or setter; the
        /// default constructor leaves it empty.
        /// </summary>
        private string[] schemaVersions = null;

        /// <summary>
        /// Each component can support multiple versions of the device / event
        /// metadata definition file, for instance when a new event type is
        /// added.
        /// The definition files are referenced via the schemaURL attribute
        /// in a deviceType or an eventType element.  This points to a server
        /// side location (usually under devicexml for the hardware side).
        /// For event files, the database or other storage can be specified
        /// in the eventsource attribute of an eventType.
        /// To select the correct implementation for a device or event definition
        /// the Schema URLs in both are verified against the list of supported 
        /// schema versions.
        /// For backwards compatibility, the end of the schemaURL can be on the
        /// form "type_version.xml" referring to the xml schema version used to
        /// implement this driver.  eg. "devicexml/Telecom_MJPEG/device_0.3.xml"
        /// would be version 0.3.
        /// 0.1 is the initial XML schema used by GenericIP.
        /// 0.2 is the set of dynamic changes plus the metadata extensions.
        /// Metadata not changing from 0.1->0.2 can be accessed through the same
        /// methods in IGenericIPDriver that existed in 0.1.
        /// 0.2.1 is the 0.2 version of the driver interface where the plugin name
        /// and assembly were moved to the device definition file and the ESP 
        /// injecting messages as opposed to posting messages.
        /// To support multiple versions of the device and event metadata, the
        /// driver interface can also export any of the same *Interface, *EventParser,
        /// EventGenerator and EventParserFactory's in the driver assembly.
        /// The constructor for a factory, eg. for TCP:
        /// IGenericIPTCPEventParserFactory(GenericIPTCPEventParserFactory *previousFactory);
        /// A factory that parses both version 1.0 and 1.1 events has the attributes:
        /// [InteropEventParser("0.1.0.0"), InteropEventParser("1.0")]
        /// If multiple versions of the same factory is present, GenericIP (eg.) sets
        /// up a chained list of factories and each factory can hand off parsing to the
        /// previous version of the factory if the version is not supported.
        /// </summary>
        public string[] SchemaVersions
        {
            get { return schemaVersions; }
            set { schemaVersions = value; }
        }

        /// <summary>
        /// Constructor without schema version: uses the version of the XML file defining the device type.
        /// </summary>
        public InteropAttribute()
        : base()
        {
            // An empty list means no explicit version; the version of the device definition file
            // applies.
            schemaVersions = new string[0];
        }
        /// <summary>
        /// Constructor for a single schema version
        /// </summary>
        /// <param name="schemaVersion">The version string, e.g. "0.0.0.1"</param>
        public InteropAttribute(string schemaVersion)
        : base()
        {
            // Passing null here gives a one-element array holding null, not an empty list.
            schemaVersions = new string[1] { schemaVersion };
        }

        /// <summary>
        /// Constructor with multiple schema versions
        /// </summary>
        /// <param name="schemaVersions">Array of version strings</param>
        public InteropAttribute(string[] schemaVersions)
        : base()
        {
            // The caller's array is kept as given, not copied.
            this.schemaVersions = schemaVersions;
        }
    }

    /// <summary>
    /// Used to set meta data on the driver event parser factory class.
    /// Note all the parse attributes default to false, so if a factory only handles
    /// one transport method you must set the appropriate properties to true.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = true)]
    public sealed class InteropEventParserFactoryAttribute : InteropAttribute
    {
        /// <summary>
        /// All transports are off by default, so a factory must set at least one of these to be
        /// used for any transport.
        /// </summary>
        bool parseTcp = false;
        bool parseFtp = false;
        bool parseSmtp = false;

        /// <summary>
        /// Set to true if the parser supports events with TCP encapsulation
        /// </summary>
        public bool ParseTcp
        {
            get { return parseTcp; }
            set { parseTcp = value; }
        }

        /// <summary>
        /// Set to true if the parser supports events with FTP encapsulation
        /// </summary>
        public bool ParseFtp
        {
            get { return parseFtp; }
            set { parseFtp = value; }
        }

        /// <summary>
        /// Set to true if the parser supports events with SMTP encapsulation
        /// </summary>
        public bool ParseSmtp
        {
            get { return parseSmtp; }
            set { parseSmtp = value; }
        }

        /// <summary>
        /// Constructor without schema version: uses the version of the XML file defining the device type.
        /// </summary>
        public InteropEventParserFactoryAttribute()
        : base()
        {
        }
        /// <summary>
        /// Constructor for a single schema version
        /// </summary>
        /// <param name="schemaVersion">The version string, e.g. "0.0.0.1"</param>
        public InteropEventParserFactoryAttribute(string schemaVersion)
        : base(schemaVersion)
        {
        }

        /// <summary>
        /// Constructor with multiple schema versions
        /// </summary>
        /// <param name="schemaVersions">Array of version strings</param>
        public InteropEventParserFactoryAttribute(string[] schemaVersions)
        : base(schemaVersions)
        {
        }
    }

}
