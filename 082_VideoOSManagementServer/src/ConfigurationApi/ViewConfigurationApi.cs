using System.Xml;

namespace VideoOS.Management.Server.ConfigurationApi
{
    /// <summary>
    /// A view's definition XML, as the view handling writes it: &lt;view id displayname shortcut
    /// viewlayouttype [smartClientId]&gt;&lt;properties&gt;&lt;property name="LayoutProperty"
    /// value="&lt;ViewLayout&gt;&lt;CustomId/&gt;&lt;Icon/&gt;&lt;ViewItems&gt;..."/&gt;.
    /// </summary>
    internal static class ViewConfigurationApi
    {
        /// <summary>
        /// Reads the view's attributes and its layout: the layout's custom id and icon, and its item
        /// rectangles (the ViewItems element, each item with Position X/Y and Size Width/Height).
        /// False when the layout has no rectangles; missing values are null.
        /// </summary>
        internal static bool DecodeViewDefinition(string definitionXml, out string id, out string displayName, out string shortcut,
            out string viewLayoutType, out string layoutCustomId, out string layoutIcon, out string rectanglesDefinitionXml, out string smartClientId)
        {
            var viewDocument = new XmlDocument();
            viewDocument.LoadXml(definitionXml);
            XmlElement view = viewDocument.DocumentElement;

            id = view.GetAttributeNode("id")?.Value;
            displayName = view.GetAttributeNode("displayname")?.Value;
            shortcut = view.GetAttributeNode("shortcut")?.Value;
            viewLayoutType = view.GetAttributeNode("viewlayouttype")?.Value;
            smartClientId = view.GetAttributeNode("smartClientId")?.Value;
            layoutCustomId = null;
            layoutIcon = null;
            rectanglesDefinitionXml = null;

            var layoutXml = (view.SelectSingleNode("properties/property[@name='LayoutProperty']") as XmlElement)?.GetAttribute("value");
            if (string.IsNullOrEmpty(layoutXml))
                return false;

            var layoutDocument = new XmlDocument();
            layoutDocument.LoadXml(layoutXml);
            XmlElement layout = layoutDocument.DocumentElement;
            layoutCustomId = layout["CustomId"]?.InnerText;
            layoutIcon = layout["Icon"]?.InnerText;
            rectanglesDefinitionXml = layout["ViewItems"]?.OuterXml;
            return rectanglesDefinitionXml != null;
        }
    }
}
