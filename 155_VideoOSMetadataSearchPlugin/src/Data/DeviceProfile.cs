/*
 * Turns one XML metadata frame into a MetadataFrame of objects, driven by the configured object
 * definitions. Parse loads the text into an XPathDocument and reads the frame's Source attribute.
 * Then, for each MetadataObjectDefinition, it selects object nodes with the ObjectRoot path and
 * lets ExtractXMLMetadata collect values with each SearchPath, both resolved through the
 * configured namespace prefixes. Objects that carry an ObjectId also get a bounding box and
 * polygon, whose coordinates are moved from the -1..1 range into 0..1 with the y axis flipped.
 * Instances hold only read-only state set in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Xml;
using System.Xml.XPath;
using VideoOS.MetadataSearch.Plugin.Configuration;
using VideoOS.Platform.Search.Results;

namespace VideoOS.MetadataSearch.Plugin.Data
{
    class DeviceProfile : IDeviceProfile
    {
        private readonly IEnumerable<MetadataObjectDefinition> _objectDefinitions;
        private readonly IXmlNamespaceResolver _xmlNamespaceResolver;
        private readonly IXmlNamespaceResolver _internalXmlNamespaceResolver;

        #region Constructor

        public DeviceProfile(IEnumerable<MetadataSearchNamespace> pathNamespaces, IEnumerable<MetadataObjectDefinition> objectDefinitions)
        {
            if (pathNamespaces == null)
                throw new ArgumentNullException(nameof(pathNamespaces));

            _objectDefinitions = objectDefinitions ?? throw new ArgumentNullException(nameof(objectDefinitions));

            // Duplicate prefixes in pathNamespaces make this constructor throw, because the
            // resolver adds each prefix to a dictionary.
            _xmlNamespaceResolver = new ConcurrentXmlNamespaceResolver(pathNamespaces);

            // Second resolver holding only the tt prefix, used for shape lookups; those paths
            // match by local-name(), so they find elements in whatever namespace the device uses.
            _internalXmlNamespaceResolver = new ConcurrentXmlNamespaceResolver(new List<MetadataSearchNamespace>() { new MetadataSearchNamespace("tt", new Uri("http://www.onvif.org/ver10/schema")) });
        }

        #endregion

        #region Meta data Parsing

        /// <summary>
        /// Parses a metadata frame and return an object that contains the objects
        /// </summary>
        /// <param name="xml">The metadata frame</param>
        /// <param name="dateTime">A timestamp for the frame</param>
        /// <returns>MetadataFrame</returns>
        public IMetadataFrame Parse(string xml, DateTime dateTime)
        {
            // Trailing NUL characters are cut because XML does not allow them and the parser would
            // fail. xml must not be null, and malformed XML throws from the XPathDocument
            // constructor.
            using (StringReader stringReader = new StringReader(xml.TrimEnd('\0')))
            {
                XPathDocument xPathDocument = new XPathDocument(stringReader);
                XPathNavigator candidateNavigator = xPathDocument.CreateNavigator();

                List<MetadataFrameObject> objects = new List<MetadataFrameObject>();

                string sourceMetadata = GetMetadataSource(candidateNavigator);
                if (_objectDefinitions != null)
                {
                    foreach (MetadataObjectDefinition objectDefinition in _objectDefinitions)
                    {
                        List<MetadataFrameObject> metadataFrameObjects = candidateNavigator
                            .Select(objectDefinition.ObjectRoot, _xmlNamespaceResolver)
                            .Cast<XPathNavigator>()
                            .Select(objectXML => ExtractXMLMetadata(dateTime, objectXML, objectDefinition))
                            .ToList();

                        // A definition's nodes are kept all together or not at all. If three nodes
                        // match and one has properties, all three are added, including the two
                        // empty ones; if none has properties, nothing is added.
                        if (metadataFrameObjects.Any(x => x.HasProperties()))
                        {
                            objects.AddRange(metadataFrameObjects);
                        }
                    }
                }

                return new MetadataFrame(sourceMetadata, objects);
            }
        }

        /// <summary>
        /// Builds one object from a matched node: each property definition's SearchPath is
        /// evaluated relative to the node, and the trimmed InnerXml of every hit becomes a value. A
        /// path with no hits adds no key, so an object whose paths all miss has no properties.
        /// </summary>
        private MetadataFrameObject ExtractXMLMetadata(DateTime dateTime, XPathNavigator objectXML, MetadataObjectDefinition objectDefinition)
        {
            Dictionary<string, IEnumerable<string>> properties = new Dictionary<string, IEnumerable<string>>();

            foreach (MetadataPropertyDefinition propertyDefinition in objectDefinition.Properties)
            {
                List<string> propertyValues = new List<string>();

                XPathNodeIterator xPathNodeIterator = objectXML.Select(propertyDefinition.SearchPath, _xmlNamespaceResolver);
                while (xPathNodeIterator.MoveNext())
                {
                    propertyValues.Add(xPathNodeIterator.Current.InnerXml.Trim());
                }

                if (propertyValues.Any())
                {
                    // When several definitions share a PropertyName, their values are merged with
                    // the later definition's values first: "red" followed by "blue" from a later
                    // definition gives [blue, red].
                    if (properties.ContainsKey(propertyDefinition.PropertyName))
                        propertyValues.AddRange(properties[propertyDefinition.PropertyName]);

                    properties[propertyDefinition.PropertyName] = propertyValues;
                }
            }

            string id = objectXML.GetAttribute("ObjectId", "");
            IMetadataBoundingShape boundingShape = null;
            // Geometry is read only when the node has an ObjectId attribute; objects without an
            // id get a null BoundingShape.
            if (!string.IsNullOrWhiteSpace(id))
            {
                // Either part may be null when the node lacks a BoundingBox or Polygon element.
                boundingShape = new MetadataBoundingShape(GetBoundingBox(objectXML), GetBoundingPolygon(objectXML));
            }

            return new MetadataFrameObject(id, dateTime, properties, boundingShape);
        }

        /// <summary>
        /// Reads the Source of the first Frame element under MetadataStream/VideoAnalytics, matched
        /// by local name so any namespace works. A missing attribute, an empty value or any
        /// exception yields an empty string.
        /// </summary>
        private string GetMetadataSource(XPathNavigator navigator)
        {
            try
            {
                XPathNodeIterator xPathNodeIterator = navigator.Select("/*[local-name()='MetadataStream']/*[local-name()='VideoAnalytics']/*[local-name()='Frame']/@Source", _xmlNamespaceResolver);
                if (xPathNodeIterator.MoveNext())
                    return xPathNodeIterator.Current.InnerXml?.Trim() ?? String.Empty;
            }
            catch
            { }

            return String.Empty;
        }

        private RectangleBoundingShape GetBoundingBox(XPathNavigator xmlElement)
        {
            XPathNavigator boundingBox = xmlElement.Select("./*[local-name()='Appearance']/*[local-name()='Shape']/*[local-name()='BoundingBox']", _internalXmlNamespaceResolver).Cast<XPathNavigator>().FirstOrDefault();
            if (boundingBox == null)
                return null;

            // Each attribute is parsed with the invariant culture, so a dot is the decimal
            // separator. A missing attribute reads as an empty string, and double.Parse then
            // throws FormatException out of Parse.
            double Bottom = TranslateFromOnvifToSmartClientCoordinates(double.Parse(boundingBox.GetAttribute("bottom", ""), CultureInfo.InvariantCulture));
            double Top = TranslateFromOnvifToSmartClientCoordinates(double.Parse(boundingBox.GetAttribute("top", ""), CultureInfo.InvariantCulture));
            double Left = TranslateFromOnvifToSmartClientCoordinates(double.Parse(boundingBox.GetAttribute("left", ""), CultureInfo.InvariantCulture));
            double Right = TranslateFromOnvifToSmartClientCoordinates(double.Parse(boundingBox.GetAttribute("right", ""), CultureInfo.InvariantCulture));
            // Example: left -0.5, right 0.5, top 0.5 and bottom -0.5 become 0.25, 0.75, 0.75 and
            // 0.25. That gives X 0.25, Y 1 - 0.75 = 0.25, width 0.5 and height 0.5, with Y
            // measured from the top edge.
            return new RectangleBoundingShape
            {
                X = Left,
                Y = 1 - Top,
                Width = Math.Abs(Right - Left),
                Height = Math.Abs(Bottom - Top)
            };
        }

        private PolygonBoundingShape GetBoundingPolygon(XPathNavigator xmlElement)
        {
            XPathNavigator boundingPolygon = xmlElement.Select("./*[local-name()='Appearance']/*[local-name()='Shape']/*[local-name()='Polygon']", _internalXmlNamespaceResolver).Cast<XPathNavigator>().FirstOrDefault();
            if (boundingPolygon == null)
                return null;

            PolygonBoundingShape polygon = new PolygonBoundingShape();

            // Points are added in document order, and a Polygon with no Point children gives an
            // empty, non-null polygon. A point at (0, 1) becomes (0.5, 0) after the shift and the
            // y flip.
            foreach (XPathNavigator point in boundingPolygon.Select("./*[local-name()='Point']", _internalXmlNamespaceResolver))
            {
                double x = TranslateFromOnvifToSmartClientCoordinates(double.Parse(point.GetAttribute("x", ""), CultureInfo.InvariantCulture));
                double y = 1 - TranslateFromOnvifToSmartClientCoordinates(double.Parse(point.GetAttribute("y", ""), CultureInfo.InvariantCulture));

                polygon.Points.Add(new Point(x, y));
            }

            return polygon;
        }

        /// <summary>
        /// Maps -1..1 onto 0..1 and clamps the result: -1 gives 0, 0 gives 0.5, and 1.4 gives 1.2,
        /// which is clamped to 1.
        /// </summary>
        private double TranslateFromOnvifToSmartClientCoordinates(double input, double min = 0, double max = 1)
        {
            return Math.Min(max, Math.Max(min, (input + 1) / 2));
        }
        #endregion
    }
}
