/*
 * Parses the recorder communication element into request, connection-wait, port and channel
 * settings, on top of constructor defaults. Initialize requires the element, reads the request
 * limit, passes the ConnectWait attributes and the ChannelSettings children to helpers, and reads
 * Port and Filters last. Numbers go through Convert.ToInt32 with the invariant culture, so text
 * that is present but not an integer throws FormatException instead of being ignored.
 */
using System.Globalization;
using System.Linq;
using System.Xml;

namespace VideoOS.Server
{
    internal sealed class RecorderCommunicationConfig : IRecorderCommunicationConfig
    {
        public int MaxSimultaneousConfigRequests { get; private set; }

        public int ConnectWaitMin { get; private set; }

        public int ConnectWaitMax { get; private set; }

        public int ConnectionAliveTimeout { get; private set; }

        public int Port { get; private set; }

        public System.Collections.Generic.Dictionary<string, string> ChannelSettings { get; } = new System.Collections.Generic.Dictionary<string, string>();

        public string Filters { get; private set; }

        public RecorderCommunicationConfig()
        {
            MaxSimultaneousConfigRequests = 1;
            ConnectionAliveTimeout = 3000;
            ConnectWaitMin = 5000;
            ConnectWaitMax = 10000;
        }

        public void Initialize(XmlElement recorderCommunicationElement)
        {
            if (recorderCommunicationElement == null)
            {
                throw new ServerConfigInvalidException("Recorder communication missing.");
            }

            // The element is looked up by the exact name MaxSimultaniousConfigRequests; any other
            // spelling leaves the default of 1.
            var maxSim = recorderCommunicationElement["MaxSimultaniousConfigRequests"];
            if (maxSim != null)
            {
                MaxSimultaneousConfigRequests = System.Convert.ToInt32(maxSim.InnerText, CultureInfo.InvariantCulture);
            }

            InitializeConnectWait(recorderCommunicationElement);
            InitializeChannelSettings(recorderCommunicationElement);
            // The port and filters of the legacy recorder channel, where the element holds them.
            Port = System.Convert.ToInt32(recorderCommunicationElement["Port"]?.InnerText ?? "0", CultureInfo.InvariantCulture);
            // Filters stays null when its element is absent, while a missing Port above becomes 0
            // through the "0" fallback; an empty Port element throws FormatException.
            Filters = recorderCommunicationElement["Filters"]?.InnerText;
        }

        private void InitializeConnectWait(XmlElement recorderCommunicationElement)
        {
            var connectWaitElement = recorderCommunicationElement["ConnectWait"];
            if (connectWaitElement != null)
            {
                // Each attribute is optional and is skipped when absent or empty, so either bound
                // can be set without the other.
                var minMsXmlNode = connectWaitElement.Attributes.GetNamedItem("MinMS");
                if (minMsXmlNode != null && !string.IsNullOrEmpty(minMsXmlNode.Value))
                {
                    ConnectWaitMin = System.Convert.ToInt32(minMsXmlNode.Value, CultureInfo.InvariantCulture);
                }
                
                var maxMsXmlNode = connectWaitElement.Attributes.GetNamedItem("MaxMS");
                if (maxMsXmlNode != null && !string.IsNullOrEmpty(maxMsXmlNode.Value))
                {
                    ConnectWaitMax = System.Convert.ToInt32(maxMsXmlNode.Value, CultureInfo.InvariantCulture);
                }
            }
        }

        private void InitializeChannelSettings(XmlElement recorderCommunicationElement)
        {
            var channelSettingsElement = recorderCommunicationElement["ChannelSettings"];
            if (channelSettingsElement != null)
            {
                // Only element children are taken, so comments, whitespace and text nodes between
                // the settings are skipped.
                foreach (var channelSetting in channelSettingsElement.ChildNodes.Cast<XmlNode>().Where(n => n.NodeType == XmlNodeType.Element).Cast<XmlElement>())
                {
                    // Every child is stored under its name, and a repeated name keeps the last
                    // value: two Foo children holding "1" and then "2" leave
                    // ChannelSettings["Foo"] as "2".
                    ChannelSettings[channelSetting.Name] = channelSetting.InnerText;
                    // ConnectionAliveTimeOut is also copied into the typed ConnectionAliveTimeout
                    // property, replacing the 3000 default; the name comparison is case-sensitive.
                    if (channelSetting.Name == "ConnectionAliveTimeOut")
                    {
                        ConnectionAliveTimeout = System.Convert.ToInt32(channelSetting.InnerText, CultureInfo.InvariantCulture);
                    }
                }
            }
        }
    }
}
