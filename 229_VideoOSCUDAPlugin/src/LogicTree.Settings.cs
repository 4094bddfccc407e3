/*
 * Converts the plugin's single enabled flag to and from an XML element named Enabled that holds
 * the boolean as text.
 */
using System.Xml;
using VideoOS.Platform.Client;

namespace VideoOS.CUDAPlugin
{
    public static class SettingsHelper
    {
        public static XmlNode SettingsToXml(bool enabled)
        {
            XmlDocument doc = new XmlDocument();
            XmlElement enabledData = doc.CreateElement("Enabled");
            // bool.ToString writes True or False, which bool.TryParse reads back.
            enabledData.InnerText = enabled.ToString();

            return enabledData;
        }

        public static bool XmlToSettings(XmlNode xmlNode)
        {
            bool enable = false;
            // Text that does not parse leaves enable false, so unreadable settings load as
            // disabled.
            bool.TryParse(xmlNode.InnerText, out enable);
            return enable;
        }
    }
}
