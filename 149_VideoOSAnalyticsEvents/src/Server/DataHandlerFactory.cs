/*
 * Picks a data handler from the root element name of an incoming XML notification, either "Alert"
 * or "AnalyticsEvent", compared exactly; any other root gives null. The document must have a root
 * element.
 */
namespace VideoOS.Analytics.Events.Server
{
    using System.Xml;

    public class DataHandlerFactory
    {
        public DataHandlerFactory()
        {
        }

        public virtual DataHandler Create(XmlDocument doc, ServerSettingsManager settingsManager)
        {
            XmlNode documentNode = doc.DocumentElement;
            if (documentNode.Name == "Alert")
            {
                return new AlertHandler(doc, settingsManager);
            }

            if (documentNode.Name == "AnalyticsEvent")
            {
                return new AnalyticsEventHandler(doc, settingsManager);
            }

            return null;
        }
    }
}
