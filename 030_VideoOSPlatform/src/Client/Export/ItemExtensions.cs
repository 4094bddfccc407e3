using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using System.Xml.XPath;
using VideoOS.Platform.Util;

namespace VideoOS.Platform.Client.Export
{
    /// <summary>
    /// Contains extension methods on <see cref="Item"/> related to the Export feature.
    /// </summary>
    public static class ItemExtensions
    {
        /// <summary>
        /// Gets a list of time intervals that this item has been exported for.
        /// </summary>
        /// <remarks>The item is expected to be the result of a search on a specific text, e.g. a bookmark or alarm.</remarks>
        /// <param name="item">This <see cref="Item"/> instance.</param>
        /// <returns>An <see cref="IEnumerable{T}"/>, that contains zero or more instances of <see cref="TimeInterval"/>, that specifies the parts of the item that have been exported.</returns>
        public static IEnumerable<VideoOS.Platform.Util.TimeInterval> GetExportIntervals(this Item item)
        {
            // A null item or an item without the export property yields an empty sequence rather
            // than an error.
            if (item == null || !item.Properties.ContainsKey(ClientControl.ExportTimeIntervals))
            {
                // Return an empty list, if no export intervals are found.
                return Enumerable.Empty<VideoOS.Platform.Util.TimeInterval>();
            }

            // The XML is parsed immediately, but the intervals are built lazily on enumeration, so
            // a malformed date or a missing beginTime/endTime attribute throws only when the
            // caller iterates, and does so again on every iteration.
            return XElement.Parse(item.Properties[ClientControl.ExportTimeIntervals])
                           .Descendants("TimeInterval")
                           .Select(interval => CreateTimeInterval(interval.Attribute("beginTime").Value, interval.Attribute("endTime").Value));

            VideoOS.Platform.Util.TimeInterval CreateTimeInterval(string beginTime, string endTime)
            {
                // The round-trip "O" format keeps the DateTimeKind, so a stored value such as
                // 2020-01-02T03:04:05.0000000Z comes back as UTC.
                return new VideoOS.Platform.Util.TimeInterval(
                        DateTime.ParseExact(beginTime, "O", CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind),
                        DateTime.ParseExact(endTime, "O", CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind));
            }
        }

        /// <summary>
        /// Gets the view item properties for the specified <paramref name="item" />.
        /// </summary>
        /// <param name="item">The <see cref="Item"/> to get the view item properties for.</param>
        /// <returns>A dictionary containing the properties.</returns>
        /// <remarks>The view item properties correspond to the properties returned by the ViewItemManifestation.GetProperty function.</remarks>
        public static Dictionary<string, string> GetViewItemProperties(this Item item)
        {
            var properties = new Dictionary<string, string>();
            if (item == null)
                return properties; // empty

            // Without an "xml" entry the item's own Properties dictionary is returned directly,
            // not a copy, so changes made by the caller reach the item.
            if (!item.Properties.ContainsKey("xml"))
                return item.Properties;

            var xElement = XElement.Parse(item.Properties["xml"]);
            foreach (var node in xElement.XPathSelectElements("/iteminfo/viewitem/properties/property"))
            {
                // A repeated property name throws from Add, and a missing name or value attribute
                // throws a null reference.
                properties.Add(node.Attribute("name").Value, node.Attribute("value").Value);
            }

            return properties;
        }
    }
}
