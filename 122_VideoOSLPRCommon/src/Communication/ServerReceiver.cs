/*
 * Finds server items in the platform's site hierarchy and asks the platform configuration which of
 * them have a registered LPR server service. It also looks up the first registered LPR or event
 * server URI for a site. The instance method Servers caches one full walk from the current site,
 * while every static method queries the platform anew on each call. There are three walks: a
 * pre-order one collecting every server, a post-order one keeping only servers with their own LPR
 * service, and a post-order one that also keeps servers with an LPR service below them, tagging
 * each with whether it hosts one itself. A failed LPR lookup is logged and counts as no service.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using VideoOS.Platform;
using static VideoOS.Platform.Configuration;

namespace VideoOS.LPR.Common.Communication
{
    public class ServerReceiver
    {
        private readonly object _serverLock = new object();
        /// <summary>
        /// Filled once on first use and never refreshed, so servers that appear later are not seen
        /// by this instance.
        /// </summary>
        private Dictionary<Guid, Item> _servers;

        public ICollection<Item> Servers()
        {
            lock (_serverLock)
            {
                // Holding the lock during the walk means concurrent first calls build the cache
                // only once.
                if (_servers == null)
                {
                    _servers = GetServers();
                }
            }
            // Each call returns a new list, so callers cannot change the cached dictionary through
            // it.
            return _servers.Values.ToList();
        }

        public static ICollection<Tuple<Item, bool>> ChildServersWithLPRServer(Guid parentSiteId)
        {
            // An empty id means the top level. The result then holds exactly one tuple, which is
            // (null, false) when nothing in the tree has an LPR service.
            if (parentSiteId.Equals(Guid.Empty))
            {
                return new List<Tuple<Item, bool>>
                {
                    GetMasterWithLPRServers()
                };
            }
            // Otherwise the tuples cover only the site's direct children; the site id must
            // resolve, or GetChildsWithLPRServers fails on a null item.
            return GetChildsWithLPRServers(parentSiteId);
        }

        public static ICollection<Item> ServersWithLPRServer()
        {
            // Walks down from the current site's server and keeps only servers that host an LPR
            // service themselves.
            return GetLPRServersOnly(EnvironmentManager.Instance.CurrentSite.ServerId.Id);
        }

        public static Tuple<Item, bool> GetSiteParent(Guid siteId)
        {
            var siteItem = EnvironmentManager.Instance.GetSiteItem(siteId);
            if (siteItem != null)
            {
                var siteParent = siteItem.GetParent();
                if (siteParent != null)
                {
                    // Equivalent to a tuple of the parent and HasLPRServer(parent); null is
                    // returned when the site or its parent is not found.
                    return HasLPRServer(siteParent) ? new Tuple<Item, bool>(siteParent, true) : new Tuple<Item, bool>(siteParent, false);
                }
            }
            return null;
        }

        public static string LPRServerAddress(Guid siteId)
        {
            var siteItem = EnvironmentManager.Instance.GetSiteItem(siteId);

            if (siteItem != null)
            {
                try
                {
                    List<ServiceURIInfo> lprInfos = VideoOS.Platform.Configuration.Instance.GetRegisteredServiceUriInfo(ServiceTypes.ServiceType_LPRServerService, siteItem.FQID.ServerId);

                    // Only the first registration and its first URI are used. An empty string
                    // means an unknown site, nothing registered, or a failed lookup. Other
                    // exception types propagate to the caller.
                    if (lprInfos.Count > 0 && lprInfos[0].UriArray.Count > 0)
                    {
                        return lprInfos[0].UriArray[0];
                    }
                }
                catch (CommunicationDRARIVELException ex)
                {
                    EnvironmentManager.Instance.Log(true, "LPR.ServiceReceiver", String.Format(CultureInfo.InvariantCulture, "Failed to get registered LPR service {0}. Exception: {1}", 
                        siteItem.FQID.ServerId, ex.Message));
                }
            }
            return "";
        }

        public static string EventServerAddress(Guid siteId)
        {
            var siteItem = EnvironmentManager.Instance.GetSiteItem(siteId);

            if (siteItem != null)
            {
                try
                {
                    List<ServiceURIInfo> eventServerInfos = VideoOS.Platform.Configuration.Instance.GetRegisteredServiceUriInfo(ServiceTypes.ServiceType_EventServerService, siteItem.FQID.ServerId);

                    // Same rules as the LPR lookup above: first registration, first URI, otherwise
                    // an empty string.
                    if (eventServerInfos.Count > 0 && eventServerInfos[0].UriArray.Count > 0)
                    {
                        return eventServerInfos[0].UriArray[0];
                    }
                }
                catch (CommunicationDRARIVELException ex)
                {
                    EnvironmentManager.Instance.Log(true, "LPR.ServiceReceiver", String.Format(CultureInfo.InvariantCulture, "Failed to get registered event server service {0}. Exception: {1}", 
                        siteItem.FQID.ServerId, ex.Message));
                }
            }
            return "";
        }

        private static Dictionary<Guid, Item> GetServers()
        {
            var servers = new Dictionary<Guid, Item>();
            // Pre-order walk; a server reached twice keeps the first item found for its id.
            GetServersRecursive(EnvironmentManager.Instance.GetSiteItem(EnvironmentManager.Instance.CurrentSite), servers);
            return servers;
        }

        private static Tuple<Item, bool> GetMasterWithLPRServers()
        {
            var servers = new Dictionary<Guid, Tuple<Item, bool>>();
            var masterItem = EnvironmentManager.Instance.GetSiteItem(EnvironmentManager.Instance.CurrentSite.ServerId.Id);
            var check = false;
            GetServersRecursiveWithLPRServers(masterItem, servers, ref check);

            var item = new Tuple<Item, bool>(null, false);
            // Here the bool means the tree holds an LPR service somewhere, not that the master
            // hosts one itself as in the other tuples. Example: a master without LPR and a child
            // with it gives (master, true).
            if (servers.Count > 0)
            {
                item = new Tuple<Item, bool>(masterItem, true);
            }
            return item;
        }

        private static Dictionary<Guid, Item>.ValueCollection GetLPRServersOnly(Guid siteId)
        {
            var servers = new Dictionary<Guid, Item>();
            GetLPRServersOnlyRecursive(EnvironmentManager.Instance.GetSiteItem(siteId), servers);
            return servers.Values;
        }

        private static List<Tuple<Item, bool>> GetChildsWithLPRServers(Guid siteId)
        {
            var servers = new Dictionary<Guid, Tuple<Item, bool>>();
            var siteItem = EnvironmentManager.Instance.GetSiteItem(siteId);
            var check = false;
            GetServersRecursiveWithLPRServers(siteItem, servers, ref check);

            // Entries from the whole subtree are filtered down to direct children, in child order.
            // A child with no LPR service anywhere below it, or one that is not a server item, is
            // left out.
            var siteChilds = siteItem.GetChildren();
            var result = new List<Tuple<Item, bool>>();
            foreach (Item item in siteChilds)
            {
                if (servers.TryGetValue(item.FQID.ServerId.Id, out var service))
                {
                    result.Add(service);
                }
            }
            return result;
        }

        private static bool HasLPRServer(Item server)
        {
            try
            {
                List<ServiceURIInfo> uriInfo = VideoOS.Platform.Configuration.Instance.GetRegisteredServiceUriInfo(ServiceTypes.ServiceType_LPRServerService, server.FQID.ServerId);
                // True only when at least one registration with at least one URI exists.
                if (uriInfo.Count > 0 && uriInfo[0].UriArray.Count > 0)
                {
                    return true;
                }
            }
            catch (CommunicationDRARIVELException ex)
            {
                EnvironmentManager.Instance.Log(true, "LPR.ServiceReceiver", String.Format(CultureInfo.InvariantCulture,  "Failed to get registered LPR server service {0}. Exception: {1}", server.FQID.ServerId, ex.Message));
            }
            return false;
        }

        /// <summary>
        /// lprServer is only ever set to true, never cleared, so this subtree's result is ORed into
        /// the caller's flag.
        /// </summary>
        private static void GetServersRecursiveWithLPRServers(Item server, Dictionary<Guid, Tuple<Item, bool>> servers, ref bool lprServer)
        {
            if (server != null)
            {
                // Children are visited before their parent, so the subtree flag is already set by
                // any LPR descendant when the parent is checked.
                var subtreeLPR = false;
                foreach (var item in server.GetChildren())
                {
                    GetServersRecursiveWithLPRServers(item, servers, ref subtreeLPR);
                }
                // Only items of kind Server with a server type are recorded; other items are still
                // walked and pass their children's flag upward.
                if (server.FQID != null && server.FQID.ServerId != null && server.FQID.Kind == Kind.Server && server.FQID.ServerId.ServerType != null)
                {
                    // A server id already present is not checked again, and only its children's
                    // flag is passed up.
                    if (!servers.ContainsKey(server.FQID.ServerId.Id))
                    {
                        var checkLPR = HasLPRServer(server);
                        // A server is added when it or any server below it has an LPR service,
                        // with its own bool showing whether it hosts one itself.
                        if (checkLPR || subtreeLPR)
                        {
                            subtreeLPR = true;
                            // Example: for A above B above C, where only C has an LPR service, the
                            // dictionary ends as C true, B false, A false.
                            servers.Add(server.FQID.ServerId.Id, new Tuple<Item, bool>(server, checkLPR));
                        }
                    }
                }
                if (subtreeLPR)
                {
                    lprServer = true;
                }
            }
        }

        private static void GetLPRServersOnlyRecursive(Item server, Dictionary<Guid, Item> servers)
        {
            if (server != null)
            {
                // Post-order like the walk above, but with no subtree flag: a server is added only
                // when it hosts an LPR service itself.
                foreach (var item in server.GetChildren())
                {
                    GetLPRServersOnlyRecursive(item, servers);
                }
                if (server.FQID != null && server.FQID.ServerId != null &&
                    server.FQID.Kind == Kind.Server &&
                    server.FQID.ServerId.ServerType != null)
                {
                    if (!servers.ContainsKey(server.FQID.ServerId.Id))
                    {
                        if (HasLPRServer(server)) servers.Add(server.FQID.ServerId.Id, server);
                    }
                }
            }
        }

        private static void GetServersRecursive(Item server, Dictionary<Guid, Item> servers)
        {
            if (server != null)
            {
                if (server.FQID != null && server.FQID.ServerId != null &&
                    server.FQID.Kind == Kind.Server &&
                    server.FQID.ServerId.ServerType != null)
                {
                    if (!servers.ContainsKey(server.FQID.ServerId.Id))
                        servers.Add(server.FQID.ServerId.Id, server);
                }

                // Children are visited after their parent here, unlike in the two LPR walks.
                foreach (var item in server.GetChildren())
                {
                    GetServersRecursive(item, servers);
                }
            }
        }
    }
}
