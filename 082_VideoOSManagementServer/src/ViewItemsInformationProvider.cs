/*
 * Reads a view's layout and its items from stored XML and turns each item into a
 * ViewItemInformation carrying its rectangle, a type id, its properties and its item-info
 * attributes. GetViewItemsInformation decodes the view definition to get an XML list of
 * rectangles, parses it into an array, and pairs each view item with the rectangle at the item's
 * position. CreateViewItemInformation parses the item's own definition XML. It maps the root's
 * type attribute to a built-in id or, for plug-in items, to the id stored in the item info. All
 * parsing goes through GetDocumentFromXml and its restricted reader settings.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;

using VideoOS.Management.Server.ConfigurationApi;
using VideoOS.Platform.Client;
using VideoOS.Platform.Messaging;

namespace VideoOS.Management.Server
{
    internal sealed class ViewItemsInformationProvider
    {
        /// <summary>
        /// DTDs are refused, so a document containing one fails to load, and entity expansion is
        /// capped at 1024 characters.
        /// </summary>
        private static readonly XmlReaderSettings Settings = new XmlReaderSettings()
        {
            CheckCharacters = true,
            DtdProcessing = DtdProcessing.Prohibit,
            MaxCharactersFromEntities = 1024
        };

        /// <summary>
        /// Keys are matched as substrings of the item's type attribute, not as whole values, and
        /// the first key found wins.
        /// </summary>
        private static readonly Dictionary<string, Guid> ViewItemTypes = new Dictionary<string, Guid>()
        {
            { "EmptyViewItem", ViewAndLayoutItem.EmptyBuiltinId },
            { "CameraContentType.CameraViewItem", ViewAndLayoutItem.CameraBuiltinId },
            { "HtmlViewItem", ViewAndLayoutItem.HTMLBuiltinId },
            { "HotspotViewItem", ViewAndLayoutItem.HotspotBuiltinId },
            { "MapViewItem", ViewAndLayoutItem.MapBuiltinId },
            { "MatrixViewItem", ViewAndLayoutItem.MatrixBuiltinId },
            { "CarrouselViewItem", ViewAndLayoutItem.CarrouselBuiltinId }
        };

        internal static IEnumerable<ViewItemInformation> GetViewItemsInformation(
            IGeminiRequestContext requestContext,
            Guid viewId)
        {
            List<ViewItemInformation> viewItemsInformation = new List<ViewItemInformation>();

            // Of the decoded definition, only the success flag and the rectangles XML are used.
            var rectanglesAvailable = ViewConfigurationApi.DecodeViewDefinition(
                View.QueryView(requestContext, viewId.ToString()).DefinitionXml,
                out _,
                out _,
                out _,
                out _,
                out _,
                out _,
                out string rectanglesDefinitionXml,
                out _);

            var viewItems = View.QueryViewItems(requestContext, viewId.ToString());

            // A null item list yields an empty result rather than an error.
            if (viewItems != null)
            {
                var viewItemsRectangles = rectanglesAvailable
                    ? GetLayoutRectangles(rectanglesDefinitionXml)
                    : Array.Empty<Rectangle>();

                foreach (ViewItem viewItem in viewItems)
                {
                    // Positions index into the layout array. A position past its end, or no layout
                    // at all, gives an empty rectangle (0,0,0,0). Example: with four rectangles,
                    // an item at position 2 gets the third one and an item at position 7 gets the
                    // empty one.
                    var rectangle = rectanglesAvailable
                        ? viewItemsRectangles.ElementAtOrDefault(viewItem.Position)
                        : default;

                    viewItemsInformation.Add(CreateViewItemInformation(viewItem, rectangle));
                }
            }

            return viewItemsInformation;
        }

        /// <summary>
        /// Expects each child element of the root to hold Position with X and Y, and Size with
        /// Width and Height. A missing element makes First throw InvalidOperationException, which
        /// fails the whole call.
        /// </summary>
        private static Rectangle[] GetLayoutRectangles(string rectanglesDefinitionXml)
        {
            List<Rectangle> rectangles = new List<Rectangle>();
            var doc = GetDocumentFromXml(rectanglesDefinitionXml);

            var rectanglesNode = doc.FirstChild.ChildNodes;

            foreach (var node in rectanglesNode.OfType<XmlElement>())
            {
                var childNodes = node.ChildNodes.OfType<XmlElement>().ToList();

                var position = (childNodes.First(x => x.Name == "Position")).ChildNodes.OfType<XmlElement>();
                var x = GetIntValueForRectangle(position, "X");
                var y = GetIntValueForRectangle(position, "Y");

                var size = (childNodes.First(x => x.Name == "Size")).ChildNodes.OfType<XmlElement>();
                var width = GetIntValueForRectangle(size, "Width");
                var height = GetIntValueForRectangle(size, "Height");

                rectangles.Add(new Rectangle(x, y, width, height));
            }

            return rectangles.ToArray();
        }

        private static int GetIntValueForRectangle(IEnumerable<XmlElement> elements, string fieldName)
        {
            var rectangleValue = elements.First(p => p.Name == fieldName).InnerText;
            // Text that does not parse as an integer becomes 0, so "12.5" or empty text yields 0
            // rather than an error.
            return int.TryParse(rectangleValue, out int value) ? value : 0;
        }

        private static ViewItemInformation CreateViewItemInformation(ViewItem viewItem, Rectangle viewItemRectangle)
        {
            // Stays Guid.Empty when the root has no type attribute or no key matches.
            Guid type = Guid.Empty;

            var doc = GetDocumentFromXml(viewItem.DefinitionXml);

            XmlNode node = doc.FirstChild;
            XmlNode itemInfoNode = node.SelectSingleNode("iteminfo");
            XmlNode propertyNode = node.SelectSingleNode("properties");

            var viewAttributes = GetViewAttributes(itemInfoNode);
            var viewProperties = GetViewProperties(propertyNode);

            if (node.Attributes?["type"] != null)
            {
                string t = node.Attributes["type"].Value;

                foreach (var itemType in ViewItemTypes.Keys)
                {
                    if (t.Contains(itemType))
                    {
                        type = ViewItemTypes[itemType];
                        break;
                    }
                }

                // Plug-in items replace the matched type with the Guid in iteminfo's id attribute
                // when it parses. They also add the name/value pairs found under
                // iteminfo/viewitem/properties to the item's properties.
                if (t.Contains("DRARIVEL.PlatformViewItem"))
                {
                    // DRARIVEL Plug-in view item type, get 'real' id
                    if (itemInfoNode != null)
                    {
                        var attributeId = itemInfoNode.Attributes?["id"];
                        if (attributeId != null && Guid.TryParse(attributeId.Value, out var id))
                        {
                            type = id;
                        }

                        XmlNode viewItemNode = itemInfoNode.SelectSingleNode("viewitem");
                        if (viewItemNode != null)
                        {
                            XmlNode viewItemPropertyNode = viewItemNode.SelectSingleNode("properties");
                            if (viewItemPropertyNode != null)
                            {
                                var propertyNodes = viewItemPropertyNode.SelectNodes("property");
                                if (propertyNodes != null)
                                {
                                    foreach (XmlNode propertyNode1 in propertyNodes)
                                    {
                                        var attributeName = propertyNode1.Attributes?["name"];
                                        var attributeValue = propertyNode1.Attributes?["value"];

                                        if (attributeName != null && attributeValue != null)
                                        {
                                            // Dictionary.Add throws ArgumentException if the name
                                            // already came from the outer properties element,
                                            // which fails the whole item.
                                            viewProperties.Add(attributeName.Value, attributeValue.Value);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return new ViewItemInformation(viewItemRectangle, type, viewProperties, viewAttributes);
        }

        private static XmlDocument GetDocumentFromXml(string xmlDocument)
        {
            MemoryStream memStream = null;
            var doc = new XmlDocument();

            try
            {
                // The string is turned into UTF-16 bytes for the reader; a null string makes
                // GetBytes throw ArgumentNullException.
                memStream = new MemoryStream(Encoding.Unicode.GetBytes(xmlDocument));

                using (var reader = XmlReader.Create(memStream, Settings))
                {
                    // Once the reader exists, the local is cleared, so the finally block disposes
                    // the stream only when XmlReader.Create itself failed.
                    memStream = null;
                    doc.Load(reader);
                }
            }
            finally
            {
                memStream?.Dispose();
            }

            return doc;
        }

        /// <summary>
        /// Reads name/value attributes from the child elements of a properties node. Children
        /// lacking either attribute are skipped, a missing node gives an empty dictionary, and a
        /// repeated name throws ArgumentException.
        /// </summary>
        private static Dictionary<string, string> GetViewProperties(XmlNode propertyNode)
        {
            Dictionary<string, string> viewAttributes = new Dictionary<string, string>();

            if (propertyNode?.Attributes != null)
            {
                var nodes = propertyNode.ChildNodes.OfType<XmlElement>().ToList();
                foreach (XmlElement node in nodes)
                {
                    string key = node.Attributes["name"]?.Value;
                    string value = node.Attributes["value"]?.Value;

                    if (key != null && value != null)
                    {
                        viewAttributes.Add(key, value);
                    }
                }
            }

            return viewAttributes;
        }

        /// <summary>
        /// Copies every attribute of the iteminfo element by name. Attribute names within one XML
        /// element are unique, so Add cannot collide.
        /// </summary>
        private static Dictionary<string, string> GetViewAttributes(System.Xml.XmlNode itemInfoNode)
        {
            Dictionary<string, string> viewAttributes = new Dictionary<string, string>();
            if (itemInfoNode != null && itemInfoNode.Attributes != null)
            {
                foreach (XmlAttribute item in itemInfoNode.Attributes)
                {
                    viewAttributes.Add(item.Name, item.Value);
                }
            }

            return viewAttributes;
        }
    }
}
