/*
 * Finds the servers in the site hierarchy and reports which of them host a registered LPR service,
 * and looks up the first registered LPR or event server URI for a site. Each hierarchy query
 * resolves a starting site item through EnvironmentManager and walks its children recursively,
 * keying results by ServerId.Id so each server is kept at most once. Only Item nodes whose FQID
 * has Kind.Server and a non-null ServerType are counted. The plain server list is built once and
 * cached per instance. The LPR queries call HasLPRServer, and so the configuration service, on
 * every call.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Web.Services.Description;
using ServiceDescription = System.Web.Services.Description.ServiceDescription;
using Timer = System.Timers.Timer;
using VideoOS.Common.Services;
using VideoOS.Platform;

namespace VideoOS.LPR.Plugin.Client.Communication
{
    /// <summary>
    /// Cached LPR Services and Server.
    /// </summary>
    public class ServerReceiver
    {
        /// <summary>
        /// Guards the lazy creation of _servers, so concurrent first calls to Servers build the
        /// dictionary only once.
        /// </summary>
        private object _serverLock = new object();
        /// <summary>
        /// Null until the first Servers call, then holds every server found from the current site,
        /// keyed by ServerId.Id; nothing shown here rebuilds it.
        /// </summary>
        private Dictionary<Guid, Item> _servers;

        /// <summary>
        /// Enumeration with Servers.
        /// </summary>
        public ICollection<Item> Servers()
        {
            // Only the null check and the build are inside the lock; later calls reuse the cached
            // dictionary.
            lock (_serverLock)
            {
                if (_servers == null)
                {
					_servers = GetServers();
                }
            }

            // Returns a new list, so callers can change it without touching the cache.
            return _servers.Values.ToList();
        }

        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        public ICollection<Tuple<Item, bool>> ChildServersWithLPRServer(Guid parentSiteId)
        {
            // An empty site id means the top of the hierarchy, answered with one tuple for the
            // current site's server; a real id returns that site's direct children that lead to
            // LPR.
            if (parentSiteId.Equals(Guid.Empty))
            {
                return new List<Tuple<Item, bool>>
                {
                   GetMasterWithLPRServers()
                };
            }

            return GetChildsWithLPRServers(parentSiteId);
        }

        /// <summary>
        /// Enumeration with Servers that also hosts LPR applications.
        /// </summary>
        public static ICollection<Item> ServersWithLPRServer()
        {
            // Searches from the current site's server, returning only servers that host an LPR
            // service themselves, not the servers above them.
            return GetLPRServersOnly(EnvironmentManager.Instance.CurrentSite.ServerId.Id);
        }

        /// <summary>
        /// Returns Parent Site.
        /// </summary>
        public static Tuple<Item, bool> GetSiteParent(Guid siteId)
        {
            // Returns null when the site cannot be resolved or has no parent; otherwise the bool
            // tells whether the parent itself has an LPR service.
            Item serverTaskItem = EnvironmentManager.Instance.GetSiteItem(siteId);
            if (serverTaskItem != null)
            {
                Item parent = serverTaskItem.GetParent();
                if (parent != null)
                {
                    if (HasLPRServer(parent))
                    {
                        return new Tuple<Item, bool>(parent, true);
                    }

                    return new Tuple<Item, bool>(parent, false);
                }
            }
            return null;
        }

        /// <summary>
        /// Return LPR server address.
        /// </summary>
        public static string LPRServerAddress(Guid siteId)
        {
            Item serverTaskItem = EnvironmentManager.Instance.GetSiteItem(siteId);
            if (serverTaskItem != null)
            {
                try
                {
                    // Only the first URI of the first registered LPR service is used, and any
                    // further URIs are ignored.
                    List<VideoOS.Platform.Configuration.ServiceURIInfo> regServiceUriInfoList = VideoOS.Platform.Configuration.Instance.GetRegisteredServiceUriInfo(ServiceTypes.ServiceType_LPRServerService, serverTaskItem.FQID.ServerId);
                    if (regServiceUriInfoList.Count > 0 && regServiceUriInfoList[0].UriArray.Count > 0)
                    {
                        return regServiceUriInfoList[0].UriArray[0];
                    }
                }
                catch (CommunicationDRARIVELException e)
                {
                    // A CommunicationDRARIVELException is logged and the method falls through to
                    // the empty string; other exception types are not caught here.
                    EnvironmentManager.Instance.Log(true, "LPR.ServiceReceiver", string.Format(CultureInfo.InvariantCulture, "Failed to get registered LPR service {0}. Exception: {1}", serverTaskItem.FQID.ServerId, e.Message));
                }
            }
            // An empty string covers three cases: the site is not found, no URI is registered, or
            // the lookup failed.
            return "";
        }

        /// <summary>
        /// Return event server address.
        /// </summary>
        public static string EventServerAddress(Guid siteId)
        {
            Item serverTaskItem = EnvironmentManager.Instance.GetSiteItem(siteId);
            if (serverTaskItem != null)
            {
                try
                {
                    // Follows the same pattern as LPRServerAddress, but for the event server
                    // service type.
                    List<VideoOS.Platform.Configuration.ServiceURIInfo> regServiceUriInfoList = VideoOS.Platform.Configuration.Instance.GetRegisteredServiceUriInfo(ServiceTypes.ServiceType_EventServerService, serverTaskItem.FQID.ServerId);
                    if (regServiceUriInfoList.Count > 0 && regServiceUriInfoList[0].UriArray.Count > 0)
                    {
                        return regServiceUriInfoList[0].UriArray[0];
                    }
                }
                catch (CommunicationDRARIVELException e)
                {
                    EnvironmentManager.Instance.Log(true, "LPR.ServiceReceiver", string.Format(CultureInfo.InvariantCulture, "Failed to get registered event server service {0}. Exception: {1}", serverTaskItem.FQID.ServerId, e.Message));
                }
            }
            return "";
        }

        private Dictionary<Guid, Item> GetServers()
        {
            // Unlike the other searches, this one keeps every qualifying server, whether or not it
            // hosts LPR.
            Dictionary<Guid, Item> servers = new Dictionary<Guid, Item>();

            // Resolves the site item from CurrentSite itself, whereas the other searches pass a
            // server id Guid.
            Item parentServerTaskItem = EnvironmentManager.Instance.GetSiteItem(EnvironmentManager.Instance.CurrentSite);
            GetServersRecursive(parentServerTaskItem, servers);

            return servers;
        }

        private Tuple<Item, bool> GetMasterWithLPRServers()
        {
            Dictionary<Guid, Tuple<Item, bool>> servers = new Dictionary<Guid, Tuple<Item, bool>>();
            Item parentServerTaskItem = EnvironmentManager.Instance.GetSiteItem(EnvironmentManager.Instance.CurrentSite.ServerId.Id);
            bool lprServer = false;
            // The lprServer result is not read afterwards; only whether the dictionary ended up
            // non-empty is used.
            GetServersRecursiveWithLPRServers(parentServerTaskItem, servers, ref lprServer);

            // (null, false) means no server in the tree leads to LPR.
            Tuple<Item, bool> result = new Tuple<Item, bool>(null, false);
            if (servers.Count > 0)
            {
                // True here means an LPR service exists somewhere in the tree, not that the master
                // server has one itself.
                result = new Tuple<Item, bool>(parentServerTaskItem, true);
            }

            return result;
        }

        private static ICollection<Item> GetLPRServersOnly(Guid siteId)
        {
            Dictionary<Guid, Item> servers = new Dictionary<Guid, Item>();

            Item parentServerTaskItem = EnvironmentManager.Instance.GetSiteItem(siteId);
            GetLPRServersOnlyRecursive(parentServerTaskItem, servers);

            // Returns the dictionary's value collection directly rather than a copy.
            return servers.Values;
        }

        private ICollection<Tuple<Item, bool>> GetChildsWithLPRServers(Guid siteId)
        {
            Dictionary<Guid, Tuple<Item, bool>> servers = new Dictionary<Guid, Tuple<Item, bool>>();

            // The site id is expected to resolve to an item, because GetChildren is called on the
            // result directly.
            Item parentServerTaskItem = EnvironmentManager.Instance.GetSiteItem(siteId);
            bool lprServer = false;
            GetServersRecursiveWithLPRServers(parentServerTaskItem, servers, ref lprServer);
            var children = parentServerTaskItem.GetChildren();
            ICollection<Tuple<Item, bool>> result = new List<Tuple<Item, bool>>();
            // Keeps only direct children present in the map; each tuple's bool is that child's own
            // LPR flag, and a child with false still has LPR somewhere below it.
            foreach (var child in children)
            {
                // Looked up by ServerId.Id, which is the same key the recursive walk uses.
                if(servers.TryGetValue(child.FQID.ServerId.Id, out Tuple<Item,bool> server))
                {
                    result.Add(server);
                }
            }
            return result;
        }

        private static bool HasLPRServer(Item server)
        {
            try
            {
                // Any registered LPR service with at least one URI counts; a
                // CommunicationDRARIVELException is logged and counts as no service.
                List<VideoOS.Platform.Configuration.ServiceURIInfo> regServiceUriInfoList = VideoOS.Platform.Configuration.Instance.GetRegisteredServiceUriInfo(ServiceTypes.ServiceType_LPRServerService, server.FQID.ServerId);
                if (regServiceUriInfoList.Count > 0 && regServiceUriInfoList[0].UriArray.Count > 0)
                {
                    return true;
                }
            }
            catch (CommunicationDRARIVELException e)
            {
                EnvironmentManager.Instance.Log(true, "LPR.ServiceReceiver", string.Format(CultureInfo.InvariantCulture, "Failed to get registered LPR server service {0}. Exception: {1}", server.FQID.ServerId, e.Message));
            }
            return false;
        }

        /// <summary>
        /// Children are visited before their parent, so a server is added when it or any server
        /// below it has an LPR service, with its own hasLPRServer flag; lprServer is then set for
        /// the caller.
        /// </summary>
        private void GetServersRecursiveWithLPRServers(Item server, Dictionary<Guid, Tuple<Item, bool>> servers, ref bool lprServer)
        {
            // Worked example: for tree A with child B with child C, where only C has LPR, C is
            // added as (C, true) and sets B's subtreeLPR; B is added as (B, false), and A is added
            // as (A, false).
            if (server != null)
            {
                List<Item> children = server.GetChildren();
                // A single local flag is shared by reference across all children, so any one child
                // with LPR in its subtree sets it.
                bool subtreeLPR = false;
                foreach (Item child in children)
                {
                    GetServersRecursiveWithLPRServers(child, servers, ref subtreeLPR);
                }

                // A server that is already in the map is skipped and is not checked again, so its
                // subtree flag then comes from its children alone.
                if (server.FQID != null && server.FQID.ServerId != null && server.FQID.Kind == Kind.Server && server.FQID.ServerId.ServerType != null && !servers.ContainsKey(server.FQID.ServerId.Id))
                {
                    bool hasLPRServer = HasLPRServer(server);
                    if (hasLPRServer || subtreeLPR)
                    {
                        // Marks this node as leading to LPR, so that the caller is told through
                        // lprServer.
                        subtreeLPR = true;
                        servers.Add(server.FQID.ServerId.Id, new Tuple<Item, bool>(server, hasLPRServer));
                    }
                }
                if (subtreeLPR)
                {
                    lprServer = true;
                }
            }
        }

        /// <summary>
        /// Visits children before the parent, and adds only servers that have their own LPR
        /// service.
        /// </summary>
        private static void GetLPRServersOnlyRecursive(Item server, Dictionary<Guid, Item> servers)
        {
            if (server != null)
            {
                List<Item> children = server.GetChildren();
                foreach (Item child in children)
                {
                    GetLPRServersOnlyRecursive(child, servers);
                }

                // The && chain short-circuits, so the configuration service is queried only for
                // qualifying server items that are not yet in the map.
                if (server.FQID != null && server.FQID.ServerId != null && server.FQID.Kind == Kind.Server && server.FQID.ServerId.ServerType != null && !servers.ContainsKey(server.FQID.ServerId.Id) && HasLPRServer(server))
                    servers.Add(server.FQID.ServerId.Id, server);
            }
        }

        private void GetServersRecursive(Item server, Dictionary<Guid, Item> servers)
        {
            if (server != null)
            {
                // Visits the parent before its children; when the same server is reached twice,
                // the first item found is kept.
                if (server.FQID != null && server.FQID.ServerId != null && server.FQID.Kind == Kind.Server && server.FQID.ServerId.ServerType != null && !servers.ContainsKey(server.FQID.ServerId.Id))
                    servers.Add(server.FQID.ServerId.Id, server);

                List<Item> children = server.GetChildren();
                foreach (Item child in children)
                {
                    GetServersRecursive(child, servers);
                }
            }
        }
    }
}
