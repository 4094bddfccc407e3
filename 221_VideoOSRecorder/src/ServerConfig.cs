/*
 * Reads the management server connection and reporting settings from the server XML element.
 * Interval values are read as milliseconds and stored as TimeSpan. The authorization server
 * address must parse as an absolute URI, or Initialize throws
 * RecorderConfigurationInvalidException.
 */
using System;
using System.Xml;
using VideoOS.Recorder.PrivateConfigXmlExtensions;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Server configuration settings dealing with communication with the management server.
    /// </summary>
    internal sealed class ServerConfig : IServerConfig
    {
        public string Address { get; private set; }
        public int WebApiPort { get; private set; }
        public Uri AuthorizationServerAddress { get; private set; }
        public bool LogEnabled { get; private set; }
        /// <summary>
        /// Unlike the other properties, the two log bundle settings have public setters and can be
        /// changed after Initialize.
        /// </summary>
        public TimeSpan LogBundleInterval { get; set; }
        public int LogBundleMaxCount { get; set; }
        public TimeSpan SendStatusToServerEvery { get; private set; }
        public TimeSpan ConfigVersionCheckInterval { get; private set; }

        /// <summary>
        /// Initializes config from the server child XmlElement.
        /// </summary>
        /// <param name="serverNode"></param>
        public void Initialize(XmlElement serverNode)
        {
            if (serverNode is null)
            {
                throw new ArgumentNullException(nameof(serverNode));
            }

            Address = serverNode.ReadChildElementValueAsString("address");
            WebApiPort = serverNode.ReadChildElementValueAsInt32("webapiport");

            var authorizationServerAddressUnparsed = serverNode.ReadChildElementValueAsString("authorizationserveraddress");
            // A relative value such as a bare path fails here, and the message quotes the rejected
            // text; Address and WebApiPort have already been assigned by then.
            if (Uri.TryCreate(authorizationServerAddressUnparsed, UriKind.Absolute, out var authorizationServerAddress))
            {
                AuthorizationServerAddress = authorizationServerAddress;
            }
            else
            {
                throw new RecorderConfigurationInvalidException(FormattableString.Invariant($"The value '{authorizationServerAddressUnparsed}' is not a valid address for the authorization server."));
            }

            LogEnabled = serverNode.ReadChildElementValueAsBoolean("logenabled");
            // Example: logbundleinterval 5000 gives a 5 second bundle interval; the status and
            // config version intervals use the same unit.
            LogBundleInterval = TimeSpan.FromMilliseconds(serverNode.ReadChildElementValueAsInt32("logbundleinterval"));
            LogBundleMaxCount = serverNode.ReadChildElementValueAsInt32("logbundlemaxcount");
            SendStatusToServerEvery = TimeSpan.FromMilliseconds(serverNode.ReadChildElementValueAsInt32("sendstatustoserverinterval"));
            ConfigVersionCheckInterval = TimeSpan.FromMilliseconds(serverNode.ReadChildElementValueAsInt32("configversioncheckinterval"));
        }
    }
}
