/*
 * Turns a legacy log message XML stream into a LegacyMessageXml. The whole document is loaded
 * first, and the version, culture and the category and source type lists are read at once. Entries
 * are produced lazily, one group element at a time. Each entry takes a log type from its group's
 * name and the group's category. Its source type comes from field/value attribute pairs on the
 * entry's own element, or from the group element when the entry's own element gives none. Groups
 * whose name is not in the supported mapping yield no entries.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using VideoOS.LogServer.Communication.Legacy.Registration.Data;
using VideoOS.LogServer.Communication.Legacy.Registration.Data.Serialization;
using VideoOS.LogServer.Communication.LogWriterServiceReference;

namespace VideoOS.LogServer.Communication.Legacy.Registration
{
    public static class LegacyMessageXmlParser
    {
        /// <summary>
        /// Keys are matched case-sensitively against a group's name attribute, and both "Rule" and
        /// "Rules" map to LogType.Rule. A group named anything else, or with no name, is skipped
        /// entirely.
        /// </summary>
        private static readonly Dictionary<string, LogType> _supportedLogTypesMapping = new Dictionary<string, LogType>
        {
            {"Audit", LogType.Audit},
            {"System", LogType.System},
            {"Rule", LogType.Rule},
            {"Rules", LogType.Rule}
        };
        
        /// <summary>
        /// Entries is a deferred iterator, so groups are deserialized only when the caller
        /// enumerates it, after this try block has exited. Errors raised during that enumeration
        /// therefore reach the caller unwrapped. Each new enumeration also parses the groups again.
        /// </summary>
        public static LegacyMessageXml ExtractMessagesFromXml(Stream xmlStream)
        {
            var xmlDocument = new XmlDocument();

            try
            {
                // Malformed XML or a failing stream throws here and is rethrown as
                // LegacyMessageXmlParserException.
                xmlDocument.Load(xmlStream);

                return ExtractMessagesFromDocument(xmlDocument);
            }
            catch (Exception x)
            {
                // The original exception's message is kept, and the original is attached as the
                // inner exception.
                throw new LegacyMessageXmlParserException(x.Message, x);
            }
        }

        /// <summary>
        /// Extracts log messages from the XmlDocument.
        /// 
        /// The document has a LogMessages root holding userEnum elements (categories and source types)
        /// and group elements, each with a name, a category and a list of entry elements.
        /// </summary>
        private static LegacyMessageXml ExtractMessagesFromDocument(XmlDocument xmlDocument)
        {
            // Matches only a document element named LogMessages. If there is none, or it has no
            // children, the returned object has every property left null.
            var root = xmlDocument.SelectSingleNode("LogMessages");

            var legacyMessageXml = new LegacyMessageXml();

            if (root != null && root.HasChildNodes)
            {
                // A missing version or culture element gives an empty string rather than null.
                legacyMessageXml.Version = root.SelectSingleNode("version")?.InnerText ?? string.Empty;
                legacyMessageXml.Culture = root.SelectSingleNode("culture")?.InnerText ?? string.Empty;
                legacyMessageXml.Categories = ExtractCategoriesFromXml(root);
                legacyMessageXml.SourceTypes = ExtractSourceTypesFromXml(root);
                Console.WriteLine(legacyMessageXml.Culture);

                // "//group" searches the whole document, so group elements are found at any depth,
                // not only directly under the root.
                legacyMessageXml.Entries = ExtractMessagesFromGroup(root.SelectNodes("//group"));
            }

            return legacyMessageXml;
        }

        private static IEnumerable<LegacyLogMessageEnumEntry> ExtractCategoriesFromXml(XmlNode root)
        {
            // "//userEnum" also searches the whole document, not just the children of root.
            var nodeList = root.SelectNodes("//userEnum");

            foreach (XmlNode node in nodeList)
            {
                // Only the first userEnum whose uname is CATEGORY, in any letter case, is used,
                // and any later ones are ignored.
                if (string.Equals(node.Attributes["uname"]?.Value, "CATEGORY", StringComparison.OrdinalIgnoreCase))
                {
                    XmlSerializer categorySerializer = new XmlSerializer(typeof(LegacyLogMessageUserEnumEntry));
                    using (TextReader reader = new StringReader(node.OuterXml))
                    {
                        // Items missing either Id or Value are dropped. The filter is lazy but
                        // runs over an already deserialized collection, so disposing the reader
                        // does not affect it.
                        return ((LegacyLogMessageUserEnumEntry)categorySerializer.Deserialize(reader)).LegacyLogMessageEnumEntries.Where(x => !string.IsNullOrEmpty(x.Id) && !string.IsNullOrEmpty(x.Value));
                    }
                }
            }

            // With no CATEGORY userEnum, the result is an empty list rather than null.
            return new List<LegacyLogMessageEnumEntry>();
        }

        private static IEnumerable<LegacyLogMessageEnumEntry> ExtractSourceTypesFromXml(XmlNode root)
        {
            var nodeList = root.SelectNodes("//userEnum");
            var result = new List<LegacyLogMessageEnumEntry>();
            
            foreach (XmlNode node in nodeList)
            {
                var attributeValue = node.Attributes["uname"]?.Value;
                // RESOURCETYPE and SOURCETYPE lists, in any letter case, are merged into one
                // result in document order.
                if (string.Equals(attributeValue,  "RESOURCETYPE", StringComparison.OrdinalIgnoreCase) || string.Equals(attributeValue, "SOURCETYPE", StringComparison.OrdinalIgnoreCase))
                {                    
                    XmlSerializer categorySerializer = new XmlSerializer(typeof(LegacyLogMessageUserEnumEntry));                    
                    using (TextReader reader = new StringReader(node.OuterXml))
                    {
                        ((LegacyLogMessageUserEnumEntry)categorySerializer
                            .Deserialize(reader))
                            .LegacyLogMessageEnumEntries
                            .Where(x => !string.IsNullOrEmpty(x.Id) && !string.IsNullOrEmpty(x.Value))
                            .ToList()
                            .ForEach(l => result.Add(l));
                    }
                }
            }
            
            // Deduplicates by Id using the comparer below, keeping the first occurrence. For
            // example, if Id "Camera" appears in both a RESOURCETYPE list and a later SOURCETYPE
            // list, only the first one is kept.
            return result.Distinct(new LegacyLogMessageEnumComparer());
        }

        private static IEnumerable<Entry> ExtractMessagesFromGroup(XmlNodeList nodeList)
        {
            // One serializer is created per enumeration and reused for every group node.
            var serializer = new XmlSerializer(typeof(Group));

            foreach (XmlNode node in nodeList)
            {
                using (TextReader sr = new StringReader(node.OuterXml))
                {
                    var group = (Group)serializer.Deserialize(sr);

                    var logType = group.Name ?? string.Empty;
                    var groupCategory = group.Category ?? string.Empty;
                    
                    // This runs before the log-type check, so it also runs for groups that will be
                    // skipped.
                    SetEntrySourceTypes(node, group.Entries);
                    
                    // For example, a group named "Rules" with category "X" yields its entries with
                    // LogType.Rule and Category "X", while a group named "Debug" yields nothing.
                    if (_supportedLogTypesMapping.ContainsKey(logType))
                    {
                        foreach (var entry in group.Entries)
                        {
                            {
                                // The entry objects are changed in place before being yielded, and
                                // the caller receives these same instances.
                                entry.LogType = _supportedLogTypesMapping[logType];
                                entry.Category = groupCategory;
                                yield return entry;
                            }
                        }
                    }
                }
            }
        }

        private static void SetEntrySourceTypes(XmlNode groupXmlNode, IEnumerable<Entry> entries)
        {
            // The group element's own field/value attributes give the fallback source type, which
            // is "" when the group has none.
            var defaultSourceType = LookupSourceTypeFromXmlNode(groupXmlNode);
            var childNodes = new Dictionary<string, XmlNode>();

            foreach (XmlNode node in groupXmlNode.ChildNodes)
            {
                string uname = node?.Attributes?.GetNamedItem("uname")?.Value;
                if (!string.IsNullOrEmpty(uname))
                {
                    // Keyed by uname so that each entry can find its own XML element. Two children
                    // of one group with the same uname make Add throw ArgumentException while the
                    // entries are being enumerated.
                    childNodes.Add(uname, node);
                }
            }
            
            foreach (var entry in entries)
            {
                // Gives null when the entry has no UName or no child element carries that uname,
                // and the group default is then used.
                var entryXmlNode = GetXmlElementForEntry(entry, childNodes);
                entry.SourceType = LookupSourceTypeFromXmlNode(entryXmlNode, defaultSourceType);
            }
        }

        private static XmlNode GetXmlElementForEntry(Entry entry, Dictionary<string, XmlNode> childNodes)
        {
            if (!string.IsNullOrEmpty(entry.UName) && childNodes.TryGetValue(entry.UName, out var childNode))
            {
                return childNode; 

            }

            return null;
        }

        /// <summary>
        /// Reads a source type from pairs of attributes, where an attribute whose name starts with
        /// "field" names a kind and the matching "value" attribute holds the data. For example,
        /// field1="SourceType" value1="Cam" gives "Cam". A null node, or a node without a usable
        /// pair, returns defaultValue.
        /// </summary>
        private static string LookupSourceTypeFromXmlNode(XmlNode xmlNode, string defaultValue = "")
        {
            if (xmlNode == null)
            {
                return defaultValue;
            }

            const string fieldKey = "field";
            const string valueKey = "value";


            string hwSourceType = string.Empty;
            string resourceType = string.Empty;

            foreach (XmlAttribute attribute in xmlNode.Attributes)
            {
                if (!string.IsNullOrEmpty(attribute.Name) && attribute.Name.StartsWith(fieldKey, StringComparison.OrdinalIgnoreCase))
                {
                    // The paired attribute name is formed by swapping "field" for "value", so
                    // "field2" becomes "value2".
                    string fieldValue = attribute.Name.Replace(fieldKey, valueKey);
     
                    if (!string.IsNullOrEmpty(fieldValue) && (string.Equals(attribute.Value, "SourceType", StringComparison.OrdinalIgnoreCase)))
                    {
                        // If several pairs name SourceType, the last one in attribute order wins,
                        // and a missing value attribute sets null here.
                        hwSourceType = xmlNode.Attributes.GetNamedItem(fieldValue)?.Value;

                    } else if (!string.IsNullOrEmpty(fieldValue) && (string.Equals(attribute.Value, "ResourceType", StringComparison.OrdinalIgnoreCase)))
                    {
                        resourceType = xmlNode.Attributes.GetNamedItem(fieldValue)?.Value;
                    }

                }
            }

            // SourceType takes precedence over ResourceType when both are present, and an empty or
            // null result falls through to the next option.
            if (!string.IsNullOrEmpty(hwSourceType))
            {
                return hwSourceType;

            } else if (!string.IsNullOrEmpty(resourceType))
            {
                return resourceType;
            }
            
            return defaultValue;
        }
        
        /// <summary>
        /// Makes Distinct treat entries as equal when their Ids match, comparing case-insensitively
        /// under the current culture. Null entries and null Ids get hash 0.
        /// </summary>
        private class LegacyLogMessageEnumComparer : EqualityComparer<LegacyLogMessageEnumEntry>
        {
            public override bool Equals(LegacyLogMessageEnumEntry s1, LegacyLogMessageEnumEntry s2)
            {
                return string.Equals(s1? .Id, s2? .Id, StringComparison.CurrentCultureIgnoreCase);
            }

            public override int GetHashCode(LegacyLogMessageEnumEntry s)
            {
                return s?.Id?.GetHashCode() ?? 0;
            }
        }
    }
}
