/*
 * Reads the driver services section: a list of host entries and the alert port settings. Host then
 * returns the entry whose position in that list matches the instance id of the running recorder
 * process.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using VideoOS.Recorder.PrivateConfigXmlExtensions;

namespace VideoOS.Recorder
{
    class DriverServicesConfig : IDriverServicesConfig
    {
        #region Fields
            /// <summary>
            /// Filled only by Initialize, in document order, and indexed by Host.
            /// </summary>
            private List<string> hosts = new List<string>();
        #endregion

        #region IConfigSection Members
        /// <exception cref="ArgumentNullException">Thrown when the value of <paramref name="driverservicesNode"/> is <see langword="null"/>.</exception>
        public void Initialize(XmlElement driverservicesNode)
        {
            if (driverservicesNode == null)
            {
                throw new ArgumentNullException(nameof(driverservicesNode));
            }
            //Mulitple IPv4 or IPv6 entries
            XmlElement hostsNode = driverservicesNode["hosts"];

            //Read all host attributes
            if (hostsNode != null && hostsNode.HasChildNodes)
            {
                foreach (XmlNode childNode in hostsNode.ChildNodes)
                {
                    // Only element children named exactly 'host' are kept, and text, comments and
                    // other elements between them are ignored. A 'hosts' element that is absent or
                    // has no children leaves the list empty.
                    if (childNode.NodeType == XmlNodeType.Element && childNode.Name == "host")
                    {
                        hosts.Add(childNode.InnerText);
                    }
                }
            }

            XmlElement alertNode = driverservicesNode.GetChildElement("alert");
            AlertPortEnabled = alertNode.ReadChildElementValueAsBoolean("enabled");
            AlertPort = alertNode.ReadChildElementValueAsInt32("port");
            // Unlike the other two alert values, maxsessions is read with bounds, 0 to 50.
            AlertMaxSessions = alertNode.ReadChildElementValueAsInt32("maxsessions",0,50);
        }
        #endregion

        #region Implementation of IDriverServicesConfig
        public bool AlertPortEnabled
        {
            get; private set;
        }
        public int AlertPort
        {
            get; set;
        }
        public int AlertMaxSessions
        {
            get; private set;
        }
        public string Host
        {
            // With hosts [A, B], instance 0 gives A, instance 1 gives B, and instance 2 or higher
            // gives an empty string instead of indexing past the end.
            get { return RecorderProcessParameters.Instance.InstanceId < hosts.Count ? hosts[RecorderProcessParameters.Instance.InstanceId] : String.Empty; }
        }
        #endregion
    }
}
