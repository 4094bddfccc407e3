using System;
using System.Collections.Generic;
using System.Linq;
using static VideoOS.Platform.Configuration;
using VideoOS.Platform.Messaging;
using VideoOS.ConfigurationAPI;
using System.ServiceModel.Channels;
using System.ServiceModel;
using VideoOS.Platform;
using System.Xml;
using System.Text.RegularExpressions;

namespace VideoOS.EventServer.Communication
{
    /// <summary>
    /// Receive lists of servers
    /// </summary>
    public class ServerReceiver
    {
        private Dictionary<Guid, Item> _servers;
        private Dictionary<Guid, Item> _serversWithEventServer;
        private int _serversWithEventServerVersion;
        private object _serverLock = new object();
        /// <summary>
        /// Receive list of servers
        /// </summary>
        /// <returns></returns>
        public List<Item> Servers()
        {
            // The lock keeps concurrent callers from building the cache twice. Once set, _servers
            // is never replaced.
            lock (_serverLock)
            {
                if (_servers == null)
                {
                    _servers = GetServers();
                }
            }
            // Returns a new list, so callers cannot change the cached dictionary.
            return _servers.Values.ToList();
        }

        /// <summary>
        /// Return list of servers hosting event servers
        /// </summary>
        /// <param name="requiredMinimumVersion">minimum version of event service</param>
        /// <returns></returns>
        public List<Item> ServersWithEventServer(int requiredMinimumVersion = -1)
        {
            lock (_serverLock)
            {
                if (_serversWithEventServer == null || _serversWithEventServerVersion != requiredMinimumVersion)
                {
                    if (_servers == null)
                    {
                        _servers = GetServers();
                    }
                    _serversWithEventServer = GetserversWithEventServers(_servers, requiredMinimumVersion);
                    _serversWithEventServerVersion = requiredMinimumVersion;
                }
                return _serversWithEventServer.Values.ToList();
            }
        }

        /// <summary>
        /// Get the event server version of this server
        /// </summary>
        /// <param name="serverId">the server id</param>
        /// <returns>the event server version - or null if it is not an event server</returns>
        public static int? GetEventServerVersion(ServerId serverId)
        {
            // We need to get the server uri information because we need to get the service data containing the Event Server version.
            List<ServiceURIInfo> uriInfoList =
                Platform.Configuration.Instance.GetRegisteredServiceUriInfo(ServiceTypes.ServiceType_EventServerService, serverId);

            // Only the first registration is read, and it counts only if it lists at least one
            // URI.
            if (uriInfoList.Count > 0 && uriInfoList[0].UriArray.Count > 0)
            {
                return GetEventServerVersion(uriInfoList[0]);
            }
            return null;
        }

        /// <summary>
        /// Read an Event server version from a registered service record
        /// </summary>
        /// <param name="eventServerURIInfo"></param>
        /// <returns></returns>
        public static int GetEventServerVersion(ServiceURIInfo eventServerURIInfo)
        {
            // Version 1: ServiceData doesn't contain anything.
            // Version 2 or higher: ServiceData contains a block of XML that we need to parse.
            if (!string.IsNullOrEmpty(eventServerURIInfo.ServiceData))
            {
                XmlDocument doc = new XmlDocument();
                // With no resolver, LoadXml does not fetch external documents or DTDs named in the
                // service data.
                doc.XmlResolver = null;
                // Malformed service data throws XmlException here, and no handler in this method
                // catches it.
                doc.LoadXml(eventServerURIInfo.ServiceData);
                XmlNode node = doc.SelectSingleNode("EventServer/Version");

                if (node != null && node.HasChildNodes && node.InnerText != string.Empty)
                {
                    string versionOnServer = node.InnerText;
                    // Only the major number is returned; "2.1a" gives 2. A value with a third
                    // part, such as "2.1.3", or with an uppercase suffix does not match and falls
                    // through to version 1.
                    Match match = Regex.Match(versionOnServer, @"^(?<major>\d+)\.(?<minor>\d+)(?<revision>[a-z]?)$");
                    if (match.Success)
                    {
                        return int.Parse(match.Groups["major"].Value);
                    }
                }
            }
            // Empty service data, a missing Version node or a version text that does not match all
            // count as version 1.
            return 1;
        }

        /// <summary>
        /// Return list of servers hosting event servers of at least the given version
        /// </summary>
        /// <param name="requiredMinimumVersion">minimum version (major.minor) of event service</param>
        public List<Item> ServersWithEventServer(Version requiredMinimumVersion)
        {
            return Servers().Where(server =>
            {
                List<ServiceURIInfo> uriInfoList = Platform.Configuration.Instance.GetRegisteredServiceUriInfo(ServiceTypes.ServiceType_EventServerService, server.FQID.ServerId);
                return uriInfoList.Count > 0 && uriInfoList[0].UriArray.Count > 0 && GetEventServerVersion2(uriInfoList[0]) >= requiredMinimumVersion;
            }).ToList();
        }

        /// <summary>
        /// Get the event server version (major.minor) of this server, or null if it is not an event server
        /// </summary>
        public static Version GetEventServerVersion2(ServerId serverId)
        {
            List<ServiceURIInfo> uriInfoList = Platform.Configuration.Instance.GetRegisteredServiceUriInfo(ServiceTypes.ServiceType_EventServerService, serverId);
            return uriInfoList.Count > 0 && uriInfoList[0].UriArray.Count > 0 ? GetEventServerVersion2(uriInfoList[0]) : null;
        }

        /// <summary>
        /// Read an Event server version (major.minor) from a registered service record; 1.0 when the
        /// record carries no version
        /// </summary>
        public static Version GetEventServerVersion2(ServiceURIInfo eventServerURIInfo)
        {
            if (!string.IsNullOrEmpty(eventServerURIInfo.ServiceData))
            {
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.LoadXml(eventServerURIInfo.ServiceData);
                XmlNode node = doc.SelectSingleNode("EventServer/Version");
                Match match = node == null ? Match.Empty : Regex.Match(node.InnerText, @"^(?<major>\d+)\.(?<minor>\d+)(?<revision>[a-z]?)$");
                if (match.Success)
                {
                    return new Version(int.Parse(match.Groups["major"].Value), int.Parse(match.Groups["minor"].Value), 0, 0);
                }
            }
            return new Version(1, 0, 0, 0);
        }

        /// <summary>
        /// Filters a list of servers to contain only those, that are registered as an event server
        /// </summary>
        /// <param name="servers">Servers to filter</param>
        /// <param name="requiredMinimumVersion">Minimum version of the event server</param>
        /// <returns>Filtered list</returns>
        private Dictionary<Guid, Item> GetserversWithEventServers(Dictionary<Guid, Item> servers, int requiredMinimumVersion)
        {
            Dictionary<Guid, Item> matching = new Dictionary<Guid, Item>();
            foreach (Item server in servers.Values)
            {
                // We need to get the server uri information because we need to get the service data containing the Event Server version.
                List<ServiceURIInfo> uriInfoList = Platform.Configuration.Instance.GetRegisteredServiceUriInfo(ServiceTypes.ServiceType_EventServerService, server.FQID.ServerId);

                // Uses the same test as the static overload, so both agree on what counts as a
                // registered event server.
                if (uriInfoList.Count > 0 && uriInfoList[0].UriArray.Count > 0)
                {
                    // Server has an Event Service registered.
                    int? version = GetEventServerVersion(uriInfoList[0]);
                    if (version >= requiredMinimumVersion)
                    {
                        // Server has an Event Service avaialble at requested version (or higher).
                        matching.Add(server.FQID.ServerId.Id, server);
                    }
                }
            }
            return matching;
        }

        /// <summary>
        /// Gets all servers by checking the configuration hierarchy
        /// </summary>
        /// <returns>List of servers</returns>
        private Dictionary<Guid, Item> GetServers()
        {
            Dictionary<Guid, Item> allServers = new Dictionary<Guid, Item>();
            Item siteItem = EnvironmentManager.Instance.GetSiteItem(EnvironmentManager.Instance.MasterSite);
            GetServersRecursive(siteItem, allServers);
            return allServers;
        }

        /// <summary>
        /// Recursively get all servers below a given configuration item
        /// </summary>
        /// <param name="server">The configuration item</param>
        /// <param name="servers">The found servers</param>
        private void GetServersRecursive(Item server, Dictionary<Guid, Item> servers)
        {
            if (server != null)
            {
                // Find all servers.
                if (server.FQID != null && server.FQID.ServerId != null &&
                    server.FQID.Kind == Kind.Server &&  server.FQID.ServerId.ServerType != null
                    && !servers.ContainsKey(server.FQID.ServerId.Id))
                {
                    servers.Add(server.FQID.ServerId.Id, server);
                }

                // Recursion goes into every child, not just servers, so servers nested under other
                // kinds of items are found too.
                List<Item> children = server.GetChildren();
                foreach (Item child in children)
                {
                    GetServersRecursive(child, servers);
                }
            }
        }

    }
}
