using System;
using System.Collections.Generic;
using System.Threading;
using VideoOS.Management.Common;
using VideoOS.Management.Server.RestApi.Utils;

namespace VideoOS.Management.Server.Service
{
    /// <summary>
    /// Service that caches security objects of security namespaces
    /// </summary>
    internal class SecurityObjectCacheService : IGeminiServerService, ISecurityObjectCacheService
    {
        private const int ValidInSeconds = 120;
        private const int ValidInSecondsShort = 60;

        private object _lockObject = new object();
        private object _fetchLockObject = new object();
        private volatile bool _running;
        private Thread _thread;
        
        /// <summary>
        /// Keyed by security namespace id. Reads and writes happen under _lockObject; fetches of
        /// missing entries are serialized by _fetchLockObject.
        /// </summary>
        private Dictionary<Guid, ObjectList> ObjectsInSecurityNamespaces = new Dictionary<Guid, ObjectList>();

        /// <summary>
        /// Get all the objects for a given security namespace
        /// </summary>
        /// <param name="requestContext">Context questing</param>
        /// <param name="securityNamespaceId">Security namespace in question</param>
        /// <param name="userDefined">Is it userDefined namespace</param>
        /// <returns></returns>
        public string[] GetSecurityObjectsInSecurityNamespace(IGeminiRequestContext requestContext, Guid securityNamespaceId, bool userDefined)
        {
            string[] result = Array.Empty<string>();
            // check cache, lock to avoid update in another thread while reading
            lock (_lockObject)
            {
                if (ObjectsInSecurityNamespaces.TryGetValue(securityNamespaceId, out var allObjects))
                {
                    return allObjects.AllObjects;
                }
            }

            // Not found only one request at a time.
            lock (_fetchLockObject)
            {
                // first check if it is now in cache (another thread might have added it while waiting for lock)
                if (ObjectsInSecurityNamespaces.TryGetValue(securityNamespaceId, out var allObjects))
                {
                    return allObjects.AllObjects;
                }

                // The query runs while _fetchLockObject is held, so a slow query blocks cache
                // misses for every other namespace until it returns.
                using (ISecurityComponent securityComponent = requestContext.CreateSecurityComponent())
                {
                    result = securityComponent.QuerySecurityObjects(securityNamespaceId, userDefined);
                    lock (_lockObject)
                    {
                        // A cached entry is only removed once its namespace no longer exists. Expiry
                        // only marks it for the background thread to reload, and readers keep getting
                        // the old array until then.
                        ObjectsInSecurityNamespaces[securityNamespaceId] = new ObjectList
                        {
                            ValidUntil = DateTime.UtcNow + TimeToLiveForNamespace(securityNamespaceId),
                            AllObjects = result
                        };
                    }

                    return result;
                }
            }
        }

        /// <summary>
        /// Sets up cached that a resource has to be refreshed 
        /// </summary>
        /// <param name="resourceName">Resource name eg cameras</param>
        public void RefreshResource(string resourceName)
        {
            // Going through the change handler with an empty name and Added marks the matching
            // namespace stale for the next background pass, or all custom namespaces if the name
            // does not map to one.
            ConfigurationChangedHandler(resourceName, "", EventAction.Added);
        }

        /// <summary>
        /// Start the service
        /// </summary>
        /// <param name="requestContext">Contexting</param>
        public void StartService(IGeminiRequestContext requestContext)
        {
            // Calling StartService a second time while running does nothing, so only one refresh
            // thread and one change handler get registered.
            if (_running)
                return;
            _running = true;
            _thread = new Thread(RefreshThread);
            _thread.IsBackground = true;
            _thread.Name = "SecurityObjectCache";
            _thread.Start();

            Integration.GetSystemConfigurationChangedEventSender().RegisterHandler(ConfigurationChangedHandler);
        }

        /// <summary>
        /// Strop the sevice
        /// </summary>
        /// <param name="requestContext">Context</param>
        public void StopService(IGeminiRequestContext requestContext)
        {
            // The refresh thread stops after its current sleep and pass. The change handler stays
            // registered and keeps marking entries stale.
            _running = false;
        }

        private void ConfigurationChangedHandler(string restResource, string name, EventAction action)
        {
            // Only the first path segment picks the rule, e.g. "drarivelKinds/<guid>" targets one DRARIVEL
            // kind namespace, while "cameras/abc" is treated as "cameras".
            string[] parts = restResource.Split('/');
            string resource = parts[0];
            // Entries are expired by setting ValidUntil to now rather than removed, so readers
            // keep being served until the refresh thread replaces the entry.
            if (resource == "roles")
            {
                // Roles change affects all namespaces
                lock (_lockObject)
                {
                    foreach (var cachedObjectList in ObjectsInSecurityNamespaces)
                    {
                        cachedObjectList.Value.ValidUntil = DateTime.UtcNow;
                    }
                }

                return;   
            }

            if (resource == "drarivelKinds" && parts.Length == 2 && Guid.TryParse(parts[1], out var drarivelKindId))
            {
                // Drarivel Kind change affects only this specific namespace
                lock (_lockObject)
                {
                    if (ObjectsInSecurityNamespaces.TryGetValue(drarivelKindId, out var objectList))
                    {
                        objectList.ValidUntil = DateTime.UtcNow;
                    }
                }
                return;
            }
            // "roles" was handled above; "users" and "timeProfiles" changes leave every namespace
            // cached as it is.
            if (_nonDataResourceType.Contains(resource))
            {
                // This event does not affect refresh of security object within a namespace
                return;
            }

            // Clear any matching namespace
            if (SecurityNamespaceResourceNameConverter.TryGetSecurityNamespaceId(resource, out var namespaceId))
            {
                lock (_lockObject)
                {
                    if (ObjectsInSecurityNamespaces.TryGetValue(namespaceId, out var objectList))
                    {
                        objectList.ValidUntil = DateTime.UtcNow;
                    }
                }
            }
            else
            {
                // A non namespace thing changed, clear all custom defined namespaces
                lock (_lockObject)
                {
                    foreach (var cachedObjectList in ObjectsInSecurityNamespaces)
                    {
                        if (!SecurityNamespaceResourceNameConverter.TryGetResourceName(cachedObjectList.Key, out _))
                        {
                            cachedObjectList.Value.ValidUntil = DateTime.UtcNow;
                        }
                    }
                }
            }
        }

        private void RefreshThread()
        {
            while (_running)
            {
                try
                {
                    // At most one expired namespace is reloaded per 2-second pass. With many
                    // expired entries, e.g. 30 stale after a roles change, the last one reloads
                    // about a minute later.
                    Thread.Sleep(2000);
                    // Guid.Empty stands for "nothing to refresh", so no real namespace may use
                    // Guid.Empty as its id.
                    Guid idToUpdate = Guid.Empty;

                    lock(_lockObject)
                    {
                        foreach (var keyValue in ObjectsInSecurityNamespaces.Keys)
                        {
                            if (ObjectsInSecurityNamespaces[keyValue].ValidUntil < DateTime.UtcNow)
                            {
                                idToUpdate = keyValue;
                                break;
                            }
                        }
                    }

                    if (idToUpdate != Guid.Empty)
                    {
                        using (GeminiRequestContext requestContext = GeminiApplicationCore.RuntimeServiceHost.CreateSystemContext())
                        {
                            IGeminiSecurityNamespace securityNamespace = requestContext.GetService<SecurityManagerService>().GetSecurityNamespace(requestContext, idToUpdate);
                            if (securityNamespace == null)
                            {
                                // The entry is dropped so later passes move on to other expired
                                // ids; the exception is caught and traced below.
                                lock (_lockObject)
                                {
                                    ObjectsInSecurityNamespaces.Remove(idToUpdate);
                                }
                                throw new ArgumentException("Invalid security namespace id");
                            }

                            using (SecurityComponent securityComponent = requestContext.CreateComponent<SecurityComponent>())
                            {
                                string[] result = securityComponent.QuerySecurityObjects(idToUpdate, securityNamespace.NamespaceInfo.UserDefined);
                                lock (_lockObject)
                                {
                                    ObjectsInSecurityNamespaces[idToUpdate] = new ObjectList
                                    {
                                        ValidUntil = DateTime.UtcNow + TimeToLiveForNamespace(idToUpdate),
                                        AllObjects = result
                                    };
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                        // Errors are traced and the loop goes on, so one failing namespace never
                        // stops the refresh thread.
                        GeminiTrace.Error("SecurityObjectCache: " + ex.Message);
                }
            }
        }
        #region Non data namespace
        private static HashSet<string> _nonDataResourceType = new HashSet<string> { "roles", "users", "timeProfiles" };
        #endregion

        /// <summary>
        /// The user defined event namespace is cached for 60 seconds, every other namespace for
        /// 120.
        /// </summary>
        private static TimeSpan TimeToLiveForNamespace(Guid secNs)
        {
            // Special case. These will be create on quite often in test env and no good use of cache 
            if (secNs == SecurityNamespaceIdentifier.UserDefinedEvent)
            {
                return TimeSpan.FromSeconds(ValidInSecondsShort);
            }

            return TimeSpan.FromSeconds(ValidInSeconds);
        }
    }
}
