/*
 * Reads the driver services section: a list of host names plus the alert and SMTP listener
 * settings. Host picks one entry from that list using the instance id in
 * RecorderProcessParameters, and falls back to an empty string. The alert and SMTP blocks are
 * fetched as child elements, and their values are read through the shared child-element readers,
 * some with bounds.
 */
using System;
using System.Collections.Generic;
using System.Xml;

using VideoOS.Recorder.PrivateConfigXmlExtensions;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Representation of the 'driverservices' node type.
    /// </summary>
    internal sealed class DriverServicesConfig : IDriverServicesConfig
    {
        /// <summary>
        /// Initialize fills this list and nothing clears it, so calling Initialize twice appends
        /// the hosts a second time.
        /// </summary>
        private readonly List<string> hosts = new List<string>();

        /// <inheritdoc />
        public bool AlertPortEnabled { get; private set; }

        /// <inheritdoc />
        public int AlertPort { get; set; }

        /// <inheritdoc />
        public int AlertMaxSessions { get; private set; }

        /// <inheritdoc />
        public bool SmtpEnabled { get; private set; }

        /// <inheritdoc />
        public int SmtpPort { get; set;  }

        /// <inheritdoc />
        public bool SmtpLogCommands { get; private set; }

        /// <inheritdoc />
        public int SmtpMaxSessions { get; private set; }

        /// <inheritdoc />
        public int SmtpMaxMessageSize { get; private set; }

        /// <inheritdoc />
        public string Host
        {
            get
            {
                // Example: with hosts a and b, instance id 1 returns b and instance id 2 returns
                // the empty string.
                if (RecorderProcessParameters.Instance.InstanceId < hosts.Count)
                {
                    return hosts[RecorderProcessParameters.Instance.InstanceId];
                }

                return String.Empty; // will result in the IP address of the recording server computer.
            }
        }

        /// <inheritdoc />
        public void Initialize(XmlElement driverservicesNode)
        {
            if (driverservicesNode == null)
                throw new ArgumentNullException(nameof(driverservicesNode));

            // Retrieve list of hosts
            XmlNode hostsNode = driverservicesNode["hosts"];
            if (hostsNode != null && hostsNode.HasChildNodes)
            {
                foreach (XmlNode hostNode in hostsNode.ChildNodes)
                {
                    // Only element children named exactly 'host' are taken; comments, whitespace
                    // and other elements are skipped. A host element with empty text is still
                    // added.
                    if (hostNode.NodeType == XmlNodeType.Element && hostNode.Name == "host")
                    {
                        hosts.Add(hostNode.InnerText);
                    }
                }
            }

            // Retrieve alert
            XmlElement alertNode = driverservicesNode.GetChildElement("alert");
            AlertPortEnabled = alertNode.ReadChildElementValueAsBoolean("enabled");
            AlertPort = alertNode.ReadChildElementValueAsInt32("port");
            // Max sessions for both alert and SMTP are read with bounds 0 and 50.
            AlertMaxSessions = alertNode.ReadChildElementValueAsInt32("maxsessions", 0, 50);

            // Retrieve SMTP
            XmlElement smtpNode = driverservicesNode.GetChildElement("smtp");
            SmtpEnabled = smtpNode.ReadChildElementValueAsBoolean("enabled");
            SmtpPort = smtpNode.ReadChildElementValueAsInt32("port");
            SmtpLogCommands = smtpNode.ReadChildElementValueAsBoolean("logcommands");
            SmtpMaxSessions = smtpNode.ReadChildElementValueAsInt32("maxsessions", 0, 50);
            // The upper bound here is 200 * 1024 * 1024 = 209715200.
            SmtpMaxMessageSize = smtpNode.ReadChildElementValueAsInt32("maxmessagesize", 0, 200 * 1024 * 1024);
        }
    }
}
