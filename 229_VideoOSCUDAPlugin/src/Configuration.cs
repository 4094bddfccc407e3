/*
 * Persists the plug-in's settings through the platform's options configuration under two ids: the
 * Enabled flag under the options id, and the sending time and interval under the configuration id.
 * Every property read and write goes straight to the platform store with no caching. The private
 * helpers convert each value to and from a small XML fragment.
 */
using VideoOS.Platform;

using System;
using System.Xml;

namespace VideoOS.CUDAPlugin
{
    public class Configuration : IConfiguration
    {
        private const string sendingInfoStr = "SendingInfo";
        private const string timeStr = "CudaTime";
        private const string timeSpanStr = "CudaTimeSpan";

        public bool Enabled
        {
            get
            {
                XmlNode retrievedNode = Platform.Configuration.Instance.GetOptionsConfiguration(CUDAPluginDefinition.PluginOptionsId, false);
                // A missing node or text that is not a boolean reads as false.
                return retrievedNode != null && XmlToOptions(retrievedNode);
            }
            set
            {
                try
                {
                    Platform.Configuration.Instance.SaveOptionsConfiguration(
                        CUDAPluginDefinition.PluginOptionsId,
                        false,
                        OptionsToXml(value));
                }
                catch (Exception ex)
                {
                    // Save failures are logged and swallowed, so this setter does not throw from
                    // the save call.
                    EnvironmentManager.Instance.Log(false, "CUDA.Configuration", "Unable to save configuration: " + ex.Message);
                }
            }
        }

        public CUDASendingInformation SendingInformation
        {
            get
            {
                XmlNode retrievedNode = Platform.Configuration.Instance.GetOptionsConfiguration(CUDAPluginDefinition.PluginConfigurationId, false);
                if (retrievedNode != null)
                {
                    return XmlToConfiguration(retrievedNode);
                }
                // Nothing stored yet reads as MaxValue for both fields.
                return new CUDASendingInformation
                {
                    SendingTime = DateTime.MaxValue,
                    SendingInterval = TimeSpan.MaxValue
                };
            }

            set
            {
                // Unlike Enabled, no exception is caught here.
                Platform.Configuration.Instance.SaveOptionsConfiguration(CUDAPluginDefinition.PluginConfigurationId, false, ConfigurationToXml(value));
            }
        }

        private static XmlDocument ConfigurationToXml(CUDASendingInformation sendingInformation)
        {
            var xmlDoc = new XmlDocument();
            var node = xmlDoc.CreateNode(XmlNodeType.Element, sendingInfoStr, null);

            var timeAttribute = xmlDoc.CreateAttribute(timeStr);
            // Written with the default ToString formats, e.g. an interval of one day becomes
            // 1.00:00:00; DateTime uses the current culture.
            timeAttribute.Value = sendingInformation.SendingTime.ToString();

            var timeSpanAttribute = xmlDoc.CreateAttribute(timeSpanStr);
            timeSpanAttribute.Value = sendingInformation.SendingInterval.ToString();

            node.Attributes.Append(timeAttribute);
            node.Attributes.Append(timeSpanAttribute);
            xmlDoc.AppendChild(node);

            return xmlDoc;
        }

        private static CUDASendingInformation XmlToConfiguration(XmlNode xmlNode)
        {
            // Looks for a child named SendingInfo under the node the platform returns.
            XmlNode confNode = xmlNode.SelectSingleNode(sendingInfoStr);

            DateTime time = DateTime.MaxValue;
            TimeSpan timeSpan = TimeSpan.MaxValue;

            if (confNode != null)
            {
                // A failed parse sets the out value to its default, DateTime.MinValue or
                // TimeSpan.Zero, not MaxValue.
                DateTime.TryParse(confNode.Attributes[timeStr].Value, out time);
                TimeSpan.TryParse(confNode.Attributes[timeSpanStr].Value, out timeSpan);
            }

            return new CUDASendingInformation
            {
                SendingTime = time,
                SendingInterval = timeSpan
            };
        }

        private static XmlElement OptionsToXml(bool enabled)
        {
            var xmlDoc = new XmlDocument();
            var optionsNode = xmlDoc.CreateElement("Enabled");
            // bool.ToString writes True or False, which bool.TryParse in XmlToOptions reads back
            // case-insensitively.
            optionsNode.InnerText = enabled.ToString();

            return optionsNode;
        }

        private static bool XmlToOptions(XmlNode xmlNode)
        {
            var ret = false;
            bool.TryParse(xmlNode.InnerText, out ret);

            return ret;
        }
    }
}
