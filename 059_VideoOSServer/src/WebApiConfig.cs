/*
 * Holds Web API connection settings that start from constructor defaults, and Initialize reads
 * them from a required XML element in a fixed order. Port, the service discovery timings, the
 * recorder and complete-configuration reconnection delays and the authorization server URI are
 * required, and a missing element throws ServerConfigInvalidException. The connection timeout and
 * the decompression method are optional. The scheme is not read from the XML but derived at the
 * end from whether the port's HTTP reservation is secure, so Port must already be set.
 */
using System;
using System.Globalization;
using System.Net;
using System.Xml;
using VideoOS.Common.Integration.WebApi;

namespace VideoOS.Server
{
    internal sealed class WebApiConfig : IWebApiConfig
    {
        public int Port { get; set; }
        public TimeSpan ServiceDiscoveryTimeout { get; set; }
        public TimeSpan ServiceDiscoveryCheckInterval { get; set; }
        public TimeSpan SleepBetweenRecorderReconnection { get; set; }
        public Uri AuthorizationServerUri { get; set; }
        public bool SecuredServer { get; set; }
        /// <summary>
        /// Follows SecuredServer, so before Initialize has run SecuredServer is false and the
        /// scheme is http.
        /// </summary>
        public string Scheme
        {
            get
            {
                return SecuredServer ? Uri.UriSchemeHttps : Uri.UriSchemeHttp;
            }
        }

        public TimeSpan SleepBetweenGetCompleteConfigurationReconnection { get; set; }

        public TimeSpan ConnectionTimeout { get; set; }

        public DecompressionMethods DecompressionMethod { get; set; }

        public WebApiConfig()
        {
            // Port 0 lasts only until Initialize, which either replaces it or throws.
            Port = 0;
            ServiceDiscoveryTimeout = TimeSpan.FromSeconds(10);
            ServiceDiscoveryCheckInterval = TimeSpan.FromSeconds(2);
            SleepBetweenRecorderReconnection = TimeSpan.FromSeconds(5);
            SleepBetweenGetCompleteConfigurationReconnection = TimeSpan.FromSeconds(5);
            ConnectionTimeout = TimeSpan.FromSeconds(100);
            DecompressionMethod = DecompressionMethods.None;
        }

        public void Initialize(XmlElement WebApiConfigNode)
        {
            if (WebApiConfigNode == null)
            {
                throw new ServerConfigInvalidException("Web Api configuration missing.");
            }

            XmlNode portXmlNode = WebApiConfigNode["Port"];
            if (portXmlNode != null)
            {
                Port = Convert.ToInt32(portXmlNode.InnerText, CultureInfo.InvariantCulture);
            }
            else
            {
                // A Port element that is empty or non-numeric throws FormatException from Convert;
                // only an absent element throws the config exception.
                throw new ServerConfigInvalidException("Web Api port missing.");
            }

            XmlNode serviceDiscoveryTimeoutXmlNode = WebApiConfigNode["ServiceDiscoveryTimeout"];
            if (serviceDiscoveryTimeoutXmlNode != null)
            {
                // Times are whole seconds parsed as invariant-culture integers, so "10" gives 10
                // seconds and "2.5" throws FormatException.
                ServiceDiscoveryTimeout = TimeSpan.FromSeconds(Convert.ToInt32(serviceDiscoveryTimeoutXmlNode.InnerText, CultureInfo.InvariantCulture));
            }
            else
            {
                throw new ServerConfigInvalidException("Service discovery timeout missing.");
            }

            XmlNode serviceDiscoveryCheckIntervalXmlNode = WebApiConfigNode["ServiceDiscoveryCheckInterval"];
            if (serviceDiscoveryCheckIntervalXmlNode != null)
            {
                ServiceDiscoveryCheckInterval = TimeSpan.FromSeconds(Convert.ToInt32(serviceDiscoveryCheckIntervalXmlNode.InnerText, CultureInfo.InvariantCulture));
            }
            else
            {
                throw new ServerConfigInvalidException("Service discovery check interval missing.");
            }

            XmlNode sleepBetweenRecorderReconnectionXmlNode = WebApiConfigNode["SleepBetweenRecorderReconnection"];
            if (sleepBetweenRecorderReconnectionXmlNode != null)
            {
                SleepBetweenRecorderReconnection = TimeSpan.FromSeconds(Convert.ToInt32(sleepBetweenRecorderReconnectionXmlNode.InnerText, CultureInfo.InvariantCulture));
            }
            else
            {
                throw new ServerConfigInvalidException("Service discovery check interval missing.");
            }

            XmlNode connectionTimeoutXmlNode = WebApiConfigNode["ConnectionTimeoutSeconds"];
            if (connectionTimeoutXmlNode != null)
            {
                // Optional: without this element the 100-second default stays.
                ConnectionTimeout = TimeSpan.FromSeconds(Convert.ToInt32(connectionTimeoutXmlNode.InnerText, CultureInfo.InvariantCulture));
            }

            XmlNode decompressionMethodXmlNode = WebApiConfigNode["DecompressionMethod"];
            DecompressionMethods decompMeth = DecompressionMethods.None;
            // Enum.TryParse ignores case and accepts names such as "gzip" or a comma list such as
            // "GZip, Deflate". On failure decompMeth is reset to its default, but the property
            // keeps its previous value because the assignment is skipped.
            if (decompressionMethodXmlNode != null && Enum.TryParse(decompressionMethodXmlNode.InnerText, true, out decompMeth))
            {
                DecompressionMethod = decompMeth;
            }

            XmlNode SleepBetweenGetCompleteConfigurationReconnectionXmlNode = WebApiConfigNode["SleepBetweenGetCompleteConfigurationReconnection"];
            if (SleepBetweenGetCompleteConfigurationReconnectionXmlNode != null)
            {
                SleepBetweenGetCompleteConfigurationReconnection = TimeSpan.FromSeconds(Convert.ToInt32(SleepBetweenGetCompleteConfigurationReconnectionXmlNode.InnerText, CultureInfo.InvariantCulture));
            }
            else
            {
                throw new ServerConfigInvalidException("Service discovery check interval missing.");
            }

            XmlNode authorizationServerUriXmlNode = WebApiConfigNode["AuthorizationServerUri"];
            if (authorizationServerUriXmlNode != null)
            {
                // The Uri constructor needs an absolute URI, so relative or malformed text throws
                // UriFormatException instead of ServerConfigInvalidException.
                AuthorizationServerUri = new Uri(authorizationServerUriXmlNode.InnerText);
            }
            else
            {
                throw new ServerConfigInvalidException("Authorization Server Uri missing.");
            }

            // Runs after Port has been parsed, because the reservation is checked for that port
            // number.
            SecuredServer = SslConfigReader.IsHttpReservationSecure(Port);
        }
    }
}
