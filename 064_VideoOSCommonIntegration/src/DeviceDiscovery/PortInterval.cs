using System.Xml.Serialization;

namespace VideoOS.Common.Integration.DeviceDiscovery
{
    /// <summary>
    /// Contains a interval between a start port and end port.
    /// </summary>
    public class PortInterval
    {
        ///<summary>
        /// Default port used for first and last port in the interval.
        ///</summary>
        public const ushort DefaultPort = 80;

        /// <summary>
        /// The first port in the interval
        /// </summary>
        [XmlElement("FirstPort")]
        public ushort FirstPort { get; set; }

        /// <summary>
        /// The last port in the interval
        /// </summary>
        [XmlElement("LastPort")]
        public ushort LastPort { get; set; }

        /// <summary>
        /// Create a PortInterval Instance.<br/>
        /// Default port interval: 80 to 80.
        /// </summary>
        public PortInterval()
        {
            // DefaultPort, 80, is used for both ends, so the default interval holds exactly one
            // port.
            FirstPort = DefaultPort;
            LastPort = DefaultPort;
        }

        /// <summary>
        /// Create a PortInterval Instance.
        /// </summary>
        /// <param name="port">Port is used for first and last port in the interval</param>
        public PortInterval(ushort port)
        {
            FirstPort = port;
            LastPort = port;
        }

        /// <summary>
        /// Create a PortInterval Instance.
        /// </summary>
        /// <param name="firstPort">The first port in the interval.</param>
        /// <param name="lastPort">The last port in the interval.</param>
        public PortInterval(ushort firstPort, ushort lastPort)
        {
            // The order of the two ports is not checked; firstPort greater than lastPort is stored
            // as given.
            FirstPort = firstPort;
            LastPort = lastPort;
        }
    }
}
