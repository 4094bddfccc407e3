using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Reads the id lists that the marked data procedures return as XML columns. Each element that
    /// holds an IDDevice (as attribute or child, the column name of the sticker size table type)
    /// is one device with its Size (0 when missing); a plain id list takes the first GUID of each
    /// element. An empty column gives an empty list.
    /// </summary>
#pragma warning disable 0618
    public static class DatabaseXmlConverter
    {
        public static List<StickerSize> DeviceXmlToStickerSize(string xml)
        {
            return Elements(xml)
                .Where(e => Value(e, "IDDevice") != null)
                .Select(e => new StickerSize(new Guid(Value(e, "IDDevice")), long.TryParse(Value(e, "Size"), out long size) ? size : 0))
                .ToList();
        }

        public static List<Guid> XmlIdsToGuids(string xml)
        {
            var ids = new List<Guid>();
            foreach (var element in Elements(xml))
            {
                var values = element.Attributes().Select(a => a.Value).Concat(element.HasElements ? new string[0] : new[] { element.Value });
                foreach (var value in values)
                {
                    if (Guid.TryParse(value, out Guid id))
                    {
                        ids.Add(id);
                        break;
                    }
                }
            }
            return ids;
        }

        private static IEnumerable<XElement> Elements(string xml)
        {
            if (string.IsNullOrWhiteSpace(xml))
            {
                return Enumerable.Empty<XElement>();
            }
            // Column results may be a fragment of several root elements.
            return XElement.Parse("<root>" + xml + "</root>").Descendants();
        }

        private static string Value(XElement element, string name)
        {
            return element.Attributes().FirstOrDefault(a => string.Equals(a.Name.LocalName, name, StringComparison.OrdinalIgnoreCase))?.Value
                ?? element.Elements().FirstOrDefault(e => string.Equals(e.Name.LocalName, name, StringComparison.OrdinalIgnoreCase))?.Value;
        }
    }
#pragma warning restore 0618
}
