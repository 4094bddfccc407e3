/*
 * Turns an XML alert document into an Alarm object graph. The public overloads parse text into an
 * XmlDocument, bind the prefix "ns" to the alert schema namespace, and hand the root element to a
 * chain of private builders; each builder reads one element type and returns null for a missing
 * node. Element paths are namespace-qualified through the shared _nsmgr field, while attributes
 * are read unqualified. Pixel coordinates are divided by ImageWidth and ImageHeight. Integer alert
 * and object IDs from the XML are translated into Guids through AlarmIDMap and ObjectIDMap, which
 * persist across calls on the same instance.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;

namespace VideoOS.Platform.Data
{
    /// <summary>
    /// XML to alarm converter
    /// </summary>
    public class AlertConverter
    {
        ///<summary>
        /// Create an alarm from XML
        /// </summary>
        /// <param name="alertXml"> string containing an XML representation of an alert</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2202")]
        public Alarm CreateAlarm(string alertXml)
        {
            // Loads through an XmlReader over a StringReader, and both are disposed once Load has
            // consumed the text. Malformed XML throws an XmlException here, before any mapping
            // state changes.
            var alertDoc = new XmlDocument();
            using (var sr = new System.IO.StringReader(alertXml))
            using (var xmltextreader = System.Xml.XmlReader.Create(sr))
            {
                alertDoc.Load(xmltextreader);
            }

            // Delegates to the XmlDocument overload so that the namespace manager is set up before
            // any node is read.
            return CreateAlarm(alertDoc);
        }

        /// <summary>
        /// Create an alarm from XML
        /// </summary>
        public Alarm CreateAlarm(XmlDocument alertDoc)
        {
            // The manager is rebuilt for each document because it is tied to that document's
            // NameTable. Every private builder selects elements through it, so the XmlNode
            // overload must only be reached via this method.
            _nsmgr = new XmlNamespaceManager(alertDoc.NameTable);
            _nsmgr.AddNamespace("ns", "http://tempuri.org/Alert.xsd");

            // The root element is treated as the alert node. A document with no root gives a null
            // DocumentElement and therefore a null Alarm.
            return CreateAlarm(alertDoc.DocumentElement);
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public AlertConverter()
        {
            // Width and height start at 1, so coordinates pass through undivided until a caller
            // sets the real frame size.
            ImageHeight = 1;
            ImageWidth = 1;
            // Both maps are created once here and grow with every converted alert; nothing in this
            // class clears them.
            AlarmIDMap = new Dictionary<int, List<Guid>>();
            ObjectIDMap = new Dictionary<int, Guid>();
            // This default ServerId becomes part of each event source FQID until the caller
            // assigns the real one.
            ServerId = new ServerId(string.Empty, string.Empty, 0, Guid.Empty);
        }

        /// <summary>
        /// Set or get the image height. Used when normalizing pixel-oriented fields to a float range from 0 to 1.
        /// </summary>
        public uint ImageHeight { get; set; }

        /// <summary>
        /// Set or get the image width. Used when normalizing pixel-oriented fields to a float range from 0 to 1.
        /// </summary>
        public uint ImageWidth { get; set; }

        /// <summary>
        /// Set or get the default speed unit.
        /// </summary>
        public string DefaultSpeedUnit { get; set; }

        /// <summary>
        /// Set or get the default size unit.
        /// </summary>
        public string DefaultSizeUnit { get; set; }

        /// <summary>
        /// Mapping of Analytics Event Alert ID:s to Alarm Client Alert ID:s.
        /// An Analytics Event Alert ID is mapped to a list of Alarm ID:s since the mapping may change over time.
        /// </summary>
        public Dictionary<int, List<Guid>> AlarmIDMap { get; private set; }

        /// <summary>
        /// Mapping of Analytics Event Object ID:s to Alarm Client Object ID:s
        /// </summary>
        public Dictionary<int, Guid> ObjectIDMap { get; set; }

        /// <summary>
        /// Sets the server ID of the Alert source
        /// </summary>
        public ServerId ServerId { get; set; }

        private Alarm CreateAlarm(XmlNode alertNode)
        {
            if (alertNode != null)
            {
                // Count comes only from the first Object element's Count attribute, because
                // SelectSingleNode returns the first match. It defaults to 0 when the attribute is
                // absent or not an integer.
                var alert = new Alarm
                {
                    EventHeader = CreateEventHeader(alertNode),
                    Location = ReadString(alertNode.SelectSingleNode("ns:Source/ns:Device/ns:Location/@Name", _nsmgr)),
                    Count = (uint)ReadInt(alertNode.SelectSingleNode("ns:Object/@Count", _nsmgr)),
                    RuleList = CreateRuleList(alertNode.SelectNodes("ns:Rule", _nsmgr)),
                    ObjectList = CreateObjectList(alertNode.SelectNodes("ns:Object", _nsmgr)),
                    Vendor = CreateVendor(alertNode.SelectSingleNode("ns:Vendor", _nsmgr))
                };

                return alert;
            }

            return null;
        }

        private EventHeader CreateEventHeader(XmlNode alertNode)
        {
            if (alertNode != null)
            {
                // A fresh Guid is created for every alarm, even when the same XML ID was converted
                // before.
                var id = Guid.NewGuid();

                // A null default tells a missing or non-numeric ID apart from a real 0, so only
                // alerts with a parsable ID are recorded in the map.
                int? intId = ReadInt(alertNode.SelectSingleNode("@ID"), null);

                if (intId != null)
                {
                    // Entries are appended rather than replaced. Converting two alerts with ID 7
                    // leaves AlarmIDMap[7] holding both generated Guids, in conversion order.
                    if (!AlarmIDMap.ContainsKey((int)intId))
                        AlarmIDMap[(int)intId] = new List<Guid>();

                    AlarmIDMap[(int)intId].Add(id);
                }

                // A missing or non-numeric Priority reads as 0, so the byte cast below never sees
                // null.
                int? priority = ReadInt(alertNode.SelectSingleNode("@Priority"));

                // Timestamp falls back to the current local time. The source FQID carries the
                // device GUID, or Guid.Empty when it is missing or unparsable, because
                // createGuidOnFail is false.
                var header = new EventHeader
                {
                    ID = id,
                    Timestamp = ReadTimestamp(alertNode.SelectSingleNode("@TimeStamp")),
                    Class = "Analytics",
                    Type = "",
                    Version = "1.0",
                    Priority = (byte)priority,
                    Name = ReadString(alertNode.SelectSingleNode("@Name")),
                    Source = new EventSource
                    {
                        Name = ReadString(alertNode.SelectSingleNode("ns:Source/ns:Device/@Name", _nsmgr)),
                        Description = ReadString(alertNode.SelectSingleNode("ns:Source/ns:Device/@Description", _nsmgr)),
                        FQID = new FQID(ServerId, Guid.Empty, ReadGuid(alertNode.SelectSingleNode("ns:Source/ns:Device/@GUID", _nsmgr), false), FolderType.No, new Guid("5135BA21-F1DC-4321-806A-6CE2017343C0"))
                    }
                };
                
                return header;
            }

            return null;
        }

        /// <summary>
        /// Converts each Rule element in document order and skips any that come back null.
        /// </summary>
        private RuleList CreateRuleList(XmlNodeList ruleNodes)
        {
            if (ruleNodes != null || ruleNodes.Count == 0)
            {
                var list = new RuleList();

                foreach (XmlNode ruleNode in ruleNodes)
                {
                    Rule rule = CreateRule(ruleNode);

                    if (rule != null)
                        list.Add(rule);
                }

                return list;
            }

            return null;
        }

        /// <summary>
        /// Builds an object list from the given nodes through CreateAnalyticsObject, dropping null
        /// results.
        /// </summary>
        private AnalyticsObjectList CreateAnalyticsObjectList(XmlNodeList objectNodes)
        {
            if (objectNodes != null || objectNodes.Count == 0)
            {
                var list = new AnalyticsObjectList();

                foreach (XmlNode objectNode in objectNodes)
                {
                    AnalyticsObject analyticsObject = CreateAnalyticsObject(objectNode);

                    if (analyticsObject != null)
                        list.Add(analyticsObject);
                }

                return list;
            }

            return null;
        }

        /// <summary>
        /// Builds the polygon list for a rule, one TPolygon per Polygon element, in document order.
        /// </summary>
        private PolygonList CreatePolygonList(XmlNodeList polygonNodes)
        {
            if (polygonNodes != null || polygonNodes.Count == 0)
            {
                var list = new PolygonList();

                foreach (XmlNode polygonNode in polygonNodes)
                {
                    TPolygon polygon = CreatePolygon(polygonNode);

                    if (polygon != null)
                        list.Add(polygon);
                }

                return list;
            }

            return null;
        }

        /// <summary>
        /// Collects the normalized points of a polygon in document order, which preserves the
        /// outline's vertex sequence.
        /// </summary>
        private PointList CreatePointList(XmlNodeList pointNodes)
        {
            if (pointNodes != null || pointNodes.Count == 0)
            {
                var list = new PointList();

                foreach (XmlNode pointNode in pointNodes)
                {
                    TPoint point = CreatePoint(pointNode);

                    if (point != null)
                        list.Add(point);
                }

                return list;
            }

            return null;
        }

        /// <summary>
        /// Used for the alarm's top-level Object elements. Each one goes through
        /// CreateAnalyticsObject, which may add an entry to ObjectIDMap.
        /// </summary>
        private AnalyticsObjectList CreateObjectList(XmlNodeList objectNodes)
        {
            if (objectNodes != null || objectNodes.Count == 0)
            {
                var list = new AnalyticsObjectList();

                foreach (XmlNode objectNode in objectNodes)
                {
                    AnalyticsObject analyticsObject = CreateAnalyticsObject(objectNode);

                    if (analyticsObject != null)
                        list.Add(analyticsObject);
                }

                return list;
            }

            return null;
        }


        private Rule CreateRule(XmlNode ruleNode)
        {
            if (ruleNode != null)
            {
                var result = new Rule
                {
                    ID = ReadGuid(ruleNode.SelectSingleNode("@GUID")),
                    Name = ReadString(ruleNode.SelectSingleNode("@Name")),
                    Type = ReadString(ruleNode.SelectSingleNode("@Type")),
                    PolygonList = CreatePolygonList(ruleNode.SelectNodes("ns:Polygon", _nsmgr))
                };

                return result;
            }

            return null;
        }
       
        private AnalyticsObject CreateAnalyticsObject(XmlNode objectNode)
        {
            if (objectNode != null)
            {
                // Unlike alarm IDs, an object ID maps to one stable Guid. The first conversion of
                // object 12 creates and stores a Guid, and later alerts that report object 12
                // reuse it. Objects with no parsable ID keep Guid.Empty and are not recorded.
                Guid id = Guid.Empty;
                int? intId = ReadInt(objectNode.SelectSingleNode("@ID"), null);

                if(intId != null)
                {
                    if(!ObjectIDMap.TryGetValue((int)intId, out id))
                    {
                        id = Guid.NewGuid();
                        ObjectIDMap[(int)intId] = id;
                    }
                }

                // AlarmTrigger and Removed are fixed to true and false. Size and Confidence
                // default to 0, and SizeUnit comes from DefaultSizeUnit rather than from the XML.
                var result = new AnalyticsObject
                {
                    ID = id,
                    Name = ReadString(objectNode.SelectSingleNode("@Name")),
                    Type = ReadString(objectNode.SelectSingleNode("@Type")),
                    Description = ReadString(objectNode.SelectSingleNode("ns:Description", _nsmgr)),
                    Confidence = ReadDouble(objectNode.SelectSingleNode("@Confidence")),
                    Value = ReadString(objectNode.SelectSingleNode("@Value")),
                    AlarmTrigger = true,
                    Removed = false,
                    Size = ReadDouble(objectNode.SelectSingleNode("@Size")),
                    SizeUnit = DefaultSizeUnit,
                    BoundingBox = CreateBoundingBox(objectNode.SelectSingleNode("ns:BoundingBox", _nsmgr)),
                    Polygon = CreatePolygon(objectNode.SelectSingleNode("ns:Polygon", _nsmgr)),
                    Motion = CreateObjectMotion(objectNode.SelectSingleNode("ns:Motion", _nsmgr))
                };

                return result;
            }

            return null;
        }

        private BoundingBox CreateBoundingBox(XmlNode boundingBoxNode)
        {
            if (boundingBoxNode != null)
            {
                // Vertical edges are divided by ImageHeight and horizontal edges by ImageWidth.
                // With a 640x480 frame, Left 320 and Top 120 become 0.5 and 0.25.
                var result = new BoundingBox
                {
                    Top = ReadDouble(boundingBoxNode.SelectSingleNode("@Top")) / (double)ImageHeight,
                    Left = ReadDouble(boundingBoxNode.SelectSingleNode("@Left")) / (double)ImageWidth,
                    Bottom = ReadDouble(boundingBoxNode.SelectSingleNode("@Bottom")) / (double)ImageHeight,
                    Right = ReadDouble(boundingBoxNode.SelectSingleNode("@Right")) / (double)ImageWidth
                };


                return result;
            }

            return null;
        }

        private ObjectMotion CreateObjectMotion(XmlNode motionNode)
        {
            if (motionNode != null)
            {
                // Speed is read from the XML, but SpeedUnit comes from DefaultSpeedUnit. The Path
                // element is parsed as a polygon, so its Point children are normalized too.
                var result = new ObjectMotion
                {
                    Speed = ReadDouble(motionNode.SelectSingleNode("@Speed")),
                    SpeedUnit = DefaultSpeedUnit,
                    Path = CreatePolygon(motionNode.SelectSingleNode("ns:Path", _nsmgr))
                };

                return result;
            }

            return null;
        }

        private Vendor CreateVendor(XmlNode vendorNode)
        {
            if (vendorNode != null)
            {
                var result = new Vendor
                {
                    Name = ReadString(vendorNode.SelectSingleNode("@Name")),
                    CustomData = (vendorNode.InnerXml == string.Empty ? null : vendorNode.InnerXml)
                };

                return result;
            }

            return null;
        }

        private TPolygon CreatePolygon(XmlNode polygonNode)
        {
            if (polygonNode != null)
            {
                // Color is optional; when the element is absent, the polygon gets a null Color.
                XmlNode colorNode = polygonNode.SelectSingleNode("ns:Color", _nsmgr);

                var result = new TPolygon
                {
                    Color = CreateColor(colorNode),
                    PointList = CreatePointList(polygonNode.SelectNodes("ns:Point", _nsmgr))
                };

                return result;
            }

            return null;
        }

        private TPoint CreatePoint(XmlNode pointNode)
        {
            if (pointNode != null)
            {
                var result = new TPoint
                {
                    X = ReadDouble(pointNode.SelectSingleNode("@X")) / (double)ImageWidth,
                    Y = ReadDouble(pointNode.SelectSingleNode("@Y")) / (double)ImageHeight
                };

                return result;
            }

            return null;
        }


        private TColor CreateColor(XmlNode colorNode)
        {
            if (colorNode != null)
            {
                // Each channel defaults to 0 when its attribute is missing or unparsable.
                var result = new TColor
                {
                    A = (byte)ReadInt(colorNode.SelectSingleNode("@A")),
                    R = (byte)ReadInt(colorNode.SelectSingleNode("@R")),
                    G = (byte)ReadInt(colorNode.SelectSingleNode("@G")),
                    B = (byte)ReadInt(colorNode.SelectSingleNode("@B"))
                };

                return result;
            }

            return null;
        }


        private string ReadString(XmlNode node)
        {
            // A missing node yields null, not an empty string.
            return node?.InnerText;
        }

        /// <summary>
        /// Returns defaultValue both for a missing node and for text that int.TryParse rejects,
        /// such as "12.5" or a number outside the int range.
        /// </summary>
        private int? ReadInt(XmlNode node, int? defaultValue = 0)
        {
            int value;
            if (node != null && int.TryParse(node.InnerText, out value))
                return value;

            return defaultValue;
        }

        private double ReadDouble(XmlNode node, double defaultValue = 0)
        {
            double value;
            // Parsing uses the invariant culture, so "0.75" means three quarters whatever the
            // machine locale. NumberStyles.Float permits exponents and surrounding whitespace but
            // not thousands separators.
            if (node != null && double.TryParse(node.InnerText, NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value))
                return value;

            return defaultValue;
        }

        private DateTime ReadTimestamp(XmlNode node)
        {
            DateTime value;
            // Unlike the numeric readers, this uses the current culture's date parsing. An absent
            // or unparsable timestamp becomes DateTime.Now.
            if (node != null && DateTime.TryParse(node.InnerText, out value))
            {
                return value;
            }
            return DateTime.Now;
        }

        private Guid ReadGuid(XmlNode node, bool createGuidOnFail = true)
        {
            if (node != null)
            {
                try
                {
                    // The Guid constructor throws on malformed text, and the empty catch turns
                    // that into the fallback below.
                    return new Guid(node.InnerText);
                }
                catch
                {
                }
            }

            // Rule IDs use the default and get a random Guid; device GUIDs pass false and get
            // Guid.Empty.
            return createGuidOnFail ? Guid.NewGuid() : Guid.Empty;
        }

        /// <summary>
        /// Set by CreateAlarm(XmlDocument) and read by every builder that selects namespaced child
        /// elements.
        /// </summary>
        private XmlNamespaceManager _nsmgr;
    }
}
