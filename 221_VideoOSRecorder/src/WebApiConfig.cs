/*
 * Reads the web API settings: local port, public URI, timeout fraction, a secure-server flag, and
 * an optional connection timeout and decompression method. The port is read first because the
 * public URI scheme and SecureServer both depend on whether an HTTPS reservation exists for it.
 * PublicPort reads and writes through PublicUri and stores no value of its own.
 */
using System;
using System.Xml;

using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Integration.WebApi;

using VideoOS.Recorder.PrivateConfigXmlExtensions;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Definition of web api config.
    /// </summary>
    internal sealed class WebApiConfig : IWebApiConfig
    {
        /// <inheritdoc />
        public int Port { get; set; }

        /// <inheritdoc />
        public int PublicPort
        {
            // PublicUri must be set before PublicPort is read or written.
            get => PublicUri.Port;
            set
            {
                var builder = new UriBuilder(PublicUri) { Port = value };
                PublicUri = builder.Uri;
            }
        }

        /// <inheritdoc />
        public int TimeoutFraction { get; private set; }

        /// <inheritdoc />
        public Uri PublicUri { get; set; }

        /// <inheritdoc />
        public bool SecureServer { get; private set; }

        /// <inheritdoc />
        public void Initialize(XmlElement webApiNode)
        {
            if (webApiNode == null)
            {
                throw new ArgumentNullException(nameof(webApiNode));
            }

            Port = webApiNode.ReadChildElementValueAsInt32("port");

            if (webApiNode["publicUri"] != null)
            {
                // The same publicUri text becomes an https or http URI depending on the
                // reservation check for Port.
                PublicUri = SslConfigReader.IsHttpReservationSecure(Port) ? UriHandler.CreateHttpsUri(webApiNode["publicUri"].InnerText, false) : UriHandler.CreateHttpUri(webApiNode["publicUri"].InnerText, false);
            }

            TimeoutFraction = webApiNode.ReadChildElementValueAsInt32("timeoutfraction", 1, int.MaxValue);

            SecureServer = SslConfigReader.IsHttpReservationSecure(Port);

            // Both are optional; without them the HTTP client's own defaults hold (100 seconds, no
            // decompression).
            ConnectionTimeout = webApiNode["connectionTimeout"] != null
                ? TimeSpan.FromSeconds(webApiNode.ReadChildElementValueAsInt32("connectionTimeout", 1, int.MaxValue))
                : TimeSpan.FromSeconds(100);
            // Enum.Parse ignores case here and accepts comma-separated flags such as 'GZip,
            // Deflate'. An unknown name throws ArgumentException.
            DecompressionMethod = webApiNode["decompressionMethod"] != null
                ? (System.Net.DecompressionMethods)Enum.Parse(typeof(System.Net.DecompressionMethods), webApiNode["decompressionMethod"].InnerText, true)
                : System.Net.DecompressionMethods.None;
        }

        /// <inheritdoc />
        public TimeSpan ConnectionTimeout { get; private set; }

        /// <inheritdoc />
        public System.Net.DecompressionMethods DecompressionMethod { get; private set; }
    }
}
