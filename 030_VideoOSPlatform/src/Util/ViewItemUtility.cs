/*
 * Turns a ViewItemInformation into an XML fragment: a "viewitem" element with an "iteminfo" child
 * whose attributes come from the item's Attributes and a "properties" child with one "property"
 * element per entry in Properties. The display name and type string are looked up by the view item
 * type Guid in two static tables, with fallbacks "Unknown type" and "". Each call also makes a new
 * random id, so two calls on the same input never give identical text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using VideoOS.Platform.Client;
using VideoOS.Platform.Messaging;

namespace VideoOS.Platform.Util
{
    public static class ViewItemUtility
    {
        /// <summary>
        /// Convert a <see cref="VideoOS.Platform.Messaging.ViewItemInformation"/> to an xml string
        /// </summary>
        /// <param name="viewItemInformation"></param>
        /// <param name="includeTopNode">Indicates it the top-most node should be included in output, i.e. "viewitems" or not</param>
        /// <returns>The string containing the xml</returns>
        /// <exception cref="ArgumentNullException">viewItemInformation cannot be <c>null</c></exception>
        public static string ConvertToXml(ViewItemInformation viewItemInformation, bool includeTopNode)
        {
            if (viewItemInformation == null)
                throw new ArgumentNullException("viewItemInformation");

            StringBuilder sb = new StringBuilder();
            // The writer fills the StringBuilder through a StringWriter; WriteStartDocument is
            // never called, so no XML declaration is written and the result is a bare fragment.
            XmlTextWriter writer = new XmlTextWriter(new StringWriter(sb, CultureInfo.InvariantCulture));

            // This id does not come from the input, so callers cannot match the output back to an
            // existing view item by id.
            var id = Guid.NewGuid();
            var name = GetNameFromType(viewItemInformation.ViewItemType);
            var className = GetClassFromType(viewItemInformation.ViewItemType);

            // With includeTopNode false the result is a single "viewitem" element; with true it is
            // wrapped in "viewitems", and the closing call at 628 must use the same condition or
            // the elements would not balance.
            if (includeTopNode)
                writer.WriteStartElement("viewitems");

            writer.WriteStartElement("viewitem");
            writer.WriteAttributeString("id", id.ToString());
            writer.WriteAttributeString("displayname", name);
            writer.WriteAttributeString("shortcut", "");
            writer.WriteAttributeString("type", className);

            writer.WriteStartElement("iteminfo");
            // Each key becomes an attribute name on "iteminfo", so every key must be a valid XML
            // name or the writer throws; a null or empty Attributes gives an empty element,
            // written as <iteminfo />.
            if (viewItemInformation.Attributes != null)
            {
                foreach (MyKeyValue kvp in viewItemInformation.Attributes)
                {
                    writer.WriteAttributeString(kvp.Key, kvp.Value);
                }
            }
            writer.WriteEndElement();

            writer.WriteStartElement("properties");

            if (viewItemInformation.Properties != null)
            {
                // Unlike Attributes, properties keep keys and values in attribute values, so keys
                // need not be valid XML names.
                foreach (MyKeyValue kvp in viewItemInformation.Properties)
                {
                    writer.WriteStartElement("property");
                    writer.WriteAttributeString("name", kvp.Key);
                    writer.WriteAttributeString("value", kvp.Value);
                    writer.WriteEndElement();
                }
            }
            writer.WriteEndElement();

            // The two WriteEndElement calls must follow the opening order: this closes "viewitem",
            // the next closes "viewitems" if it was opened.
            writer.WriteEndElement();
            if (includeTopNode)
                writer.WriteEndElement();

            // Flush pushes the writer's buffered text into the StringBuilder; reading sb before
            // this could return incomplete XML.
            writer.Flush();
            writer.Close();

            return sb.ToString();
        }

        /// <summary>
        /// Example: CameraBuiltinId gives "Camera ViewItem"; a Guid not in the table gives "Unknown
        /// type", while GetClassFromType gives "" for the same miss, so the "type" attribute is
        /// then empty.
        /// </summary>
        private static string GetNameFromType(Guid viewItemType)
        {
            if(_nameFromType.ContainsKey(viewItemType))
                return _nameFromType[viewItemType];
            return "Unknown type";
        }

        private static string GetClassFromType(Guid viewItemType)
        {
            if (_classFromType.ContainsKey(viewItemType))
                return _classFromType[viewItemType];
            return "";
        }

        /// <summary>
        /// Display names keyed by built-in view item type Guid; any type added here also needs an
        /// entry in _classFromType, or its "type" attribute comes out empty.
        /// </summary>
        private static Dictionary<Guid, string> _nameFromType = new Dictionary<Guid, string>()
        {
            {ViewAndLayoutItem.EmptyBuiltinId, "Empty view item"},
            {ViewAndLayoutItem.CameraBuiltinId, "Camera ViewItem"},
            {ViewAndLayoutItem.HotspotBuiltinId, "Hotspot view item"},
            {ViewAndLayoutItem.CarrouselBuiltinId, "Carrousel view item"},
            {ViewAndLayoutItem.MatrixBuiltinId, "Matrix view item"},
            {ViewAndLayoutItem.HTMLBuiltinId, "HTML view item"},
            {ViewAndLayoutItem.MapBuiltinId, "Map view item"},
            {ViewAndLayoutItem.GisMapBuiltinId, "GisMap view item"},
            {ViewAndLayoutItem.SystemMonitorBuiltinId, "SystemMonitor view item"},
            {ViewAndLayoutItem.ImageBuiltInId, "Image view item"},
            {ViewAndLayoutItem.TextBuiltInId, "Text view item"}
        };

        /// <summary>
        /// Type strings written to the "type" attribute, keyed by the same Guids as _nameFromType.
        /// </summary>
        private static Dictionary<Guid, string> _classFromType = new Dictionary<Guid, string>()
        {
            {ViewAndLayoutItem.EmptyBuiltinId, "VideoOS.RemoteClient.Application.Data.ContentTypes.ImageContentType.ImageViewItem, VideoOS.RemoteClient.Application"},
            {ViewAndLayoutItem.CameraBuiltinId, "VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType.CameraViewItem, VideoOS.RemoteClient.Application"},
            {ViewAndLayoutItem.HotspotBuiltinId, "VideoOS.RemoteClient.Plugin.Hotspot.HotspotViewItem, VideoOS.RemoteClient.Plugin.Hotspot"},
            {ViewAndLayoutItem.CarrouselBuiltinId, "VideoOS.RemoteClient.Plugin.Carrousel.CarrouselViewItem, VideoOS.RemoteClient.Plugin.Carrousel"},
            {ViewAndLayoutItem.MatrixBuiltinId, "VideoOS.RemoteClient.Plugin.Matrix.MatrixViewItem, VideoOS.RemoteClient.Plugin.Matrix"},
            {ViewAndLayoutItem.HTMLBuiltinId, "VideoOS.RemoteClient.Plugin.HtmlViewItem.HtmlViewItem, VideoOS.RemoteClient.Plugin.HtmlViewItem"},
            {ViewAndLayoutItem.MapBuiltinId, "VideoOS.RemoteClient.Plugin.Map.MapViewItem, VideoOS.RemoteClient.Plugin.Map"},
            {ViewAndLayoutItem.GisMapBuiltinId, "VideoOS.RemoteClient.Plugin.GisMap.GisMapViewItem, VideoOS.RemoteClient.Plugin.GisMap"},
            {ViewAndLayoutItem.SystemMonitorBuiltinId, "VideoOS.RemoteClient.Application.Data.ContentTypes.ReportingType.ReportingViewItem"},
            {ViewAndLayoutItem.ImageBuiltInId, "VideoOS.RemoteClient.Application.Data.ContentTypes.ImageContentType.ImageViewItem, VideoOS.RemoteClient.Application"},
            {ViewAndLayoutItem.TextBuiltInId, "VideoOS.RemoteClient.Plugin.TextViewItem.TextViewItem, VideoOS.RemoteClient.Plugin.TextViewItem"}
        };

    }
}
