using System;
using System.Xml;
using VideoOS.Recorder.PrivateConfigXmlExtensions;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Parse the restapi section of the system configuration
    /// </summary>
    class RestApiConfig: IRestApiConfig
    {
        /// <summary>
        /// Whether the WebApi is used.
        /// </summary>
        public bool UseWebApi { get; private set; }

        /// <summary>
        /// Interval between service discovery checks.
        /// </summary>
        public TimeSpan ServiceDiscoveryCheckInterval { get; set; }

        /// <summary>
        /// WebApi setting
        /// The port number we use for listening for web api calls 
        /// </summary>
        public int Port { get; set; }

        /// <summary>
        /// WebApi setting
        /// Port number we use for WebApi which should get exposed to a public internet port.
        /// </summary>
        public int PublicPort { get; set; }

        /// <summary>
        /// Default 2; when configured, it must be at least 1.
        /// </summary>
        public int TimeoutFraction { get; set; }

        public RestApiConfig()
        {
            // Default settings
            Port = 0;
            // Zero ports and disabled WebApi are the values used when the configuration has no
            // restapi section.
            PublicPort = 0;
            TimeoutFraction = 2;
            UseWebApi = false;
            ServiceDiscoveryCheckInterval = TimeSpan.FromSeconds(2);
        }

        public void Initialize(XmlElement restApiNode)
        {
            // A missing section leaves every default in place.
            if (restApiNode == null) return;

            Port = restApiNode.ReadChildElementValueAsInt32("port");
            PublicPort = restApiNode.ReadChildElementValueAsInt32("publicport");
            // The read is limited to 1 through int.MaxValue.
            TimeoutFraction = restApiNode.ReadChildElementValueAsInt32("timeoutfraction", 1, int.MaxValue);

            var webApiUseNode = restApiNode["usewebapi"];
            if (webApiUseNode != null)
            {
                // bool.Parse throws on any text other than true or false, ignoring case, so a
                // malformed value stops initialization.
                UseWebApi = bool.Parse(webApiUseNode.InnerText);
            }
            // The value is in seconds and must be at least 1, e.g. 5 gives an interval of 5
            // seconds.
            ServiceDiscoveryCheckInterval = TimeSpan.FromSeconds(restApiNode.ReadChildElementValueAsUInt32("ServiceDiscoveryCheckInterval", 1, uint.MaxValue));
        }
    }
}
