using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Platform;
using VideoOS.Platform.Proxy.Alarm;
using VideoOS.Common.Services;
using System.Xml;
using System.Text.RegularExpressions;
using ServiceURIInfo = VideoOS.Platform.Configuration.ServiceURIInfo;

namespace VideoOS.Event.PlatformPlugin.Shared
{
    /// <summary>
    /// Finds the servers in the configuration and the servers that run the Event Server service.
    /// </summary>
    public class ServerReceiver
    {
        /// <summary>
        /// Guards the lazy creation of both server caches.
        /// </summary>
        private object _serverLock = new object();
        private Dictionary<Guid, Item> _servers;
        private Dictionary<Guid, Item> _serversWithEventServer;

        /// <summary>
        /// Get potential servers for receiving alarm updates from
        /// </summary>
        /// <returns>List of Item objects or empty list.</returns>
        public List<Item> Servers()
        {
            lock (_serverLock)
            {
                // The server list is built once per instance. Later configuration changes are not
                // picked up by this instance.
                if (_servers == null)
                {
                    _servers = GetServers();
                }
            }

            return _servers.Values.ToList();
        }

        /// <summary>
        /// Get all servers with the Event Server service. The Item object in return element was the management server for the Event Server.
        /// </summary>
        /// <returns>A list of Item objects or empty list.</returns>
        public List<Item> ServersWithEventServer(int requiredMinimumVersion)
        {
            lock (_serverLock)
            {
                if (_serversWithEventServer == null)
                {
                    if (_servers == null)
                    {
                        _servers = GetServers();
                    }

                    // The result is cached on the first call. Later calls return it whatever
                    // minimum version they pass.
                    _serversWithEventServer = GetserversWithEventServers(_servers, requiredMinimumVersion);
                }
            }

            return _serversWithEventServer.Values.ToList();
        }

        /// <summary>
        /// General static support method to get the version of an Event Server from a management server if it is supporting the Event Server service.
        /// </summary>
        public static int? GetEventServerVersion(ServerId serverId)
        {
            List<ServiceURIInfo> registeredURIList = Platform.Configuration.Instance.GetRegisteredServiceUriInfo(ServiceTypes.ServiceType_EventServerService, serverId);
            // Only the first registered entry is examined. Null is returned when there is no
            // registration or the entry has no URIs.
            if (0 < registeredURIList.Count)
            {
                if (0 < registeredURIList[0].UriArray.Count)
                {
                    return GetEventServerVersion(registeredURIList[0]);
                }
            }
            return null;
        }

        /// <summary>
        /// General static support method to get the version of an Event Server.
        /// Find "Version" element in the XML stored for the Event Server service.
        /// If no version element found, then it was an original Event Server.
        /// Otherwise, return the Major part of the Version element
        /// </summary>
        public static int GetEventServerVersion(ServiceURIInfo eventServerURIInfo)
        {
            if (!string.IsNullOrEmpty(eventServerURIInfo.ServiceData))
            {
                XmlDocument doc = new XmlDocument();                
                // LoadXml throws XmlException if the service data is not well-formed XML.
                doc.LoadXml(eventServerURIInfo.ServiceData);
                XmlNode node = doc.SelectSingleNode("EventServer/Version");
                if (null != node)
                {
                    if (node.HasChildNodes && node.InnerText != string.Empty)
                    {
                        string versionText = node.InnerText;
                        // Allowed patterns is f.ex.: "1.9", "2.5b", "11.3", "11.3c"
                        Match versionMatch = Regex.Match(versionText, @"^(?<major>\d+)\.(?<minor>\d+)(?<revision>[a-z]?)$");
                        if (versionMatch.Success)
                        {
                            return int.Parse(versionMatch.Groups["major"].Value);
                        }
                    }
                }
            }
            // Empty data, a missing or empty Version element, or an unmatched version all count as
            // version 1.
            return 1; // original version 1.0;
        }

        private Dictionary<Guid, Item> GetserversWithEventServers(Dictionary<Guid, Item> servers, int requiredMinimumVersion)
        {
            Dictionary<Guid, Item> eventServers = new Dictionary<Guid, Item>();
            foreach (Item item in servers.Values)
            {
                List<ServiceURIInfo> registeredURIList = Platform.Configuration.Instance.GetRegisteredServiceUriInfo(ServiceTypes.ServiceType_EventServerService, item.FQID.ServerId);
                if (0 < registeredURIList.Count)
                {
                    if (0 < registeredURIList[0].UriArray.Count)
                    {
                        int? version = GetEventServerVersion(registeredURIList[0]);
                        // Only servers whose major version reaches the required minimum are kept.
                        if ((version >= requiredMinimumVersion) && version.HasValue)
                        {
                            eventServers.Add(item.FQID.ServerId.Id, item);
                        }
                    }
                }
            }

            return eventServers;
        }

        private Dictionary<Guid, Item> GetServers()
        {
            Dictionary<Guid, Item> servers = new Dictionary<Guid, Item>();
            // The walk starts at the master site, so every server below it is visited.
            Item rootNode = EnvironmentManager.Instance.GetSiteItem(EnvironmentManager.Instance.MasterSite); // Get the root item in the configuration

            GetServersRecursive(rootNode, servers);
            
            return servers;
        }

        private void GetServersRecursive(Item item, Dictionary<Guid, Item> servers)
        {
            if (null != item)
            {
                // Only server-kind items with a server type are collected. They are keyed by
                // ServerId.Id, so the first item found for a server wins.
                if (null != item.FQID && null != item.FQID.ServerId && item.FQID.Kind == Kind.Server && item.FQID.ServerId.ServerType != null)
                {
                    if (!servers.ContainsKey(item.FQID.ServerId.Id))
                    {
                        servers.Add(item.FQID.ServerId.Id, item);
                    }
                }

                // Recurses over the whole tree. The depth equals the depth of the configuration
                // tree.
                List<Item> children = item.GetChildren();
                foreach (Item child in children)
                {
                    GetServersRecursive(child, servers);
                }
            }
        }
    }
}
