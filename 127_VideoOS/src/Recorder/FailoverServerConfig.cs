/*
 * Reads the failover server settings, where most elements are optional. The constructor sets empty
 * or false defaults, and Initialize overwrites only the values whose elements are present. Element
 * names are looked up exactly as written, including the mixed case of 'isHotStandby'. Only
 * 'tokenmaxsize' goes through the shared child-element reader instead of a presence check here.
 */
using System;
using System.Xml;

using VideoOS.Recorder.PrivateConfigXmlExtensions;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Representation of the 'failoverServer' node type.
    /// </summary>
    internal sealed class FailoverServerConfig : IFailoverServerConfig
    {
        /// <inheritdoc />
        public Guid FailoverId { get; private set; }

        /// <inheritdoc />
        public bool InstalledAsFailoverServer { get; private set; }

        /// <inheritdoc />
        public bool IsHotStandby { get; private set; }

        /// <inheritdoc />
        public int Port { get; set; }

        /// <inheritdoc />
        public int TokenMaxSize { get; private set; }

        /// <inheritdoc />
        public FailoverServerConfig()
        {
            FailoverId = Guid.Empty;
            InstalledAsFailoverServer = false;
            IsHotStandby = false;
            Port = 0;
            TokenMaxSize = 0;
        }

        /// <inheritdoc />
        public void Initialize(XmlElement failoverServerNode)
        {
            if (failoverServerNode == null)
                throw new ArgumentNullException(nameof(failoverServerNode));

            Guid tmpGuid;

            // Read FailoverId
            XmlNode failoverIdNode = failoverServerNode["failoverid"];
            if (failoverIdNode != null)
            {
                // The Guid constructor throws FormatException if the text is not in a recognizable
                // GUID format.
                tmpGuid = new Guid(failoverIdNode.InnerText);
                FailoverId = tmpGuid;
            }

            // Read InstalledAsFailoverServer
            XmlNode installedAsFailoverServerNode = failoverServerNode["installedasfailoverserver"];
            // Any text other than a case-insensitive 'true', such as '1' or 'yes', leaves the flag
            // false.
            if (installedAsFailoverServerNode != null && String.Compare(installedAsFailoverServerNode.InnerText, "true", StringComparison.OrdinalIgnoreCase) == 0)
            {
                InstalledAsFailoverServer = true;
            }

            XmlNode isHotStandbyNode = failoverServerNode["isHotStandby"];
            // Text that bool.TryParse rejects is ignored here, without an error, and the previous
            // value is kept.
            if (isHotStandbyNode != null && bool.TryParse(isHotStandbyNode.InnerText, out bool isHotStandby))
            {
                IsHotStandby = isHotStandby;
            }

            // Read port
            XmlNode portNode = failoverServerNode["port"];
            if (portNode != null)
            {
                // A non-numeric port makes Convert.ToInt32 throw FormatException, and a value
                // beyond int range throws OverflowException.
                Port = Convert.ToInt32(portNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
            }

            TokenMaxSize = failoverServerNode.ReadChildElementValueAsInt32("tokenmaxsize");
        }
    }
}
