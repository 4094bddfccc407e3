/*
 * Reads values out of XML files: IP names from positive lists, a socket port from connection
 * entries, and rule names from a generic event map. Each method takes its input directly and keeps
 * no state between calls. UpgradeEventMessages is the only method with a side effect: it adds one
 * analytics event item per distinct rule name through the shared item manager.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using VideoOS.Platform;
using System.IO;
using VideoOS.Analytics.Events.Server;

namespace VideoOS.Analytics.Events.Admin
{
    public class UpgradeManager
    {
        public UpgradeManager()
        {
        }

        // Parse IP Lists
        public List<string> ParseIpLists(XmlDocument doc)
        {
            // Collects the object_name text of every ip child of every PositiveList, in document
            // order. Empty names are skipped but duplicates are kept. A null document or no
            // matching nodes gives an empty list.
            List<string> ipLists = new List<string>();
            if (doc != null)
            {
                var posList = doc.SelectNodes("/AnalyticsSettings/PositiveLists/PositiveList");
                if (posList != null)
                {
                    foreach (XmlNode node in posList)
                    {
                        if (node != null)
                        {
                            XmlNodeList ipNodeList = node.SelectNodes("ip");
                            foreach (XmlNode ipNode in ipNodeList)
                            {
                                if (ipNode != null)
                                {
                                    XmlNode ipName = ipNode.SelectSingleNode("object_name");
                                    if (ipName != null && ipName.InnerText != "")
                                    {
                                        ipLists.Add(ipName.InnerText);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return ipLists;
        }

        /// <summary>
        /// Returns the port of the first Connection whose socket_port parses as an int; for
        /// example, ports "abc" then "9090" yield 9090. With no parsable port, no Connection or a
        /// null document the result is -1, so callers must treat -1 as not found.
        /// </summary>
        public int ParsePort(XmlDocument doc)
        {
            bool found = false;
            if (doc != null)
            {
                var connections = doc.SelectNodes("/AnalyticsSettings/Connections/Connection");
                if (connections != null)
                {
                    HashSet<Guid> uniqueId = new HashSet<Guid>();

                    foreach (XmlNode connection in connections)
                    {
                        if (connection != null && !found)
                        {
                            XmlNode name = connection.SelectSingleNode("socket_port");
                            if (name != null && int.TryParse(name.InnerText, out int port))
                            {
                                return port;
                            }
                        }
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// Reads GenericEventMap.xml from the folder that holds fileName, not fileName itself.
        /// Returns false when that file is absent, when it has no named rules, or when no AddItem
        /// call reports success.
        /// </summary>
        public bool UpgradeEventMessages(string fileName)
        {
            bool anythingAdded = false;
            string location = Path.GetDirectoryName(fileName);
            string cfgFileName = Path.Combine(location, "GenericEventMap.xml");
            if (File.Exists(cfgFileName))
            {
                using (StreamReader sr = File.OpenText(cfgFileName))
                {
                    XmlDocument doc = new XmlDocument();
                    doc.LoadXml(sr.ReadToEnd());
                    Dictionary<string, bool> eventDict = new Dictionary<string, bool>();
                    // Parse Internal Events
                    var outputNodeList = doc.SelectNodes("/EventMapData/Servers/Server/Devices/Device/Rules/Rule");
                    if (outputNodeList != null)
                    {
                        foreach (XmlNode eventNode in outputNodeList)
                        {
                            XmlNode name = eventNode.SelectSingleNode("Name");
                            if (name != null)
                            {
                                // If we have not seen this event before add it
                                if (!eventDict.ContainsKey(name.InnerText))
                                {
                                    // external is true when the rule has at least one
                                    // CustomEvents/XPCustomEvent child.
                                    XmlNodeList xpLists = eventNode.SelectNodes("CustomEvents/XPCustomEvent");
                                    bool external = false;
                                    if (xpLists.Count > 0)
                                    {
                                        external = true;
                                    }
                                    // Only the first Rule with a given name is recorded, so rules
                                    // named A, B, A produce two items.
                                    eventDict.Add(name.InnerText, external);
                                }
                            }
                        }
                    }

                    foreach (KeyValuePair<string, bool> eventName in eventDict)
                    {
                        // Each item gets a fresh random object id under the current site's server
                        // with an empty parent id; nothing here checks for items created by an
                        // earlier run.
                        FQID newFQID = new FQID(EnvironmentManager.Instance.CurrentSite.ServerId, Guid.Empty, Guid.NewGuid(), FolderType.No, AnalyticsEventItemManager.ItemKind);
                        var newItem = new AnalyticsEventItem(newFQID);
                        newItem.Name = eventName.Key;
                        // The |= keeps the result true once any add succeeds, and the loop still
                        // adds the rest.
                        anythingAdded |= AnalyticsEventItemManager.Instance.AddItem(newItem);
                    }
                }
            }
            return anythingAdded;
        }
    }
}
