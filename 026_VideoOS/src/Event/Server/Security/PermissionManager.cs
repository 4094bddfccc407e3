/*
 * Routes permission checks for items to one of several item authorizations and keeps those
 * authorizations in step with the configured servers and the logged-in users. Start builds a read
 * authorization for each event server or HTTP event server host and a trigger authorization for
 * each event server host. It attaches device hosts to their parent's multi-host authorization,
 * creates the DRARIVEL and default authorizations, and subscribes to config host added, removed
 * and changed events. Each check picks an authorization from the item's kind, its parent host or
 * its access control system, and picks a user from the supplied list, then hands the decision to
 * that authorization. FetchCache and ClearCache register or drop a user by Sid and forward this to
 * every read authorization and the two shared ones. _itemAuthorizationLock guards both
 * authorization dictionaries and _userIdsLock guards the user map.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Common.UserAuthentication;
using VideoOS.Event.Server.Communication;
using VideoOS.EventServer.AccessControl.Plugin;
using VideoOS.EventServer.Common.Cache;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Domain.Items;
using VideoOS.EventServer.Common.Domain.UserValidation;
using VideoOS.EventServer.Common.Infrastructure;
using VideoOS.EventServer.Security.Authorization;
using VideoOS.Platform.AccessControl.Internal.AccessControlElements;

namespace VideoOS.Event.Server.Security
{
    /// <summary>
    /// Translates ManagementServer user id and FQID into permissions to see/access/manipulate the
    /// resource on the ManagementServer.
    /// </summary>
    public sealed class PermissionManager : IDisposable, IPermissionManager
    {
        /// <summary>
        /// Set by Start and passed to each cached authorization the factory builds, both during
        /// Start and later when a host is added.
        /// </summary>
        private IPacketHandlerProvider _packetHandlerProvider;
        /// <summary>
        /// Item store used to find an id's parent host and to recognise PlugInItem entries; it is
        /// also passed to the factory for each cached authorization.
        /// </summary>
        private readonly ItemRepository _itemStatus;

        /// <summary>
        /// Guards _cachedItemReadAuthorizations and _cachedItemTriggerAuthorizations. Start, the
        /// host add, remove and change handlers and Close take the write side; lookups and the
        /// per-user cache fan-out take the read side.
        /// </summary>
        private readonly ReaderWriterLockSlim _itemAuthorizationLock;

        /// <summary>
        /// Guards _userIds. The only nesting is item lock outside and user lock inside, in
        /// ConfigHostAddedEvent; FetchCache and ClearCache release this lock before taking the item
        /// lock, so the order is never reversed.
        /// </summary>
        private readonly ReaderWriterLockSlim _userIdsLock;

        /// <summary>
        /// Logged-in users keyed by Sid; every authorization created for a newly added host is
        /// primed by fetching the cache for each user held here.
        /// </summary>
        private readonly Dictionary<string, IUser> _userIds;

        /// <summary>
        /// Fallback for any item that is not one of the six device kinds, not an access control
        /// kind and not a PlugInItem; null before Start and after Close.
        /// </summary>
        private IItemAuthorization _defaultItemAuthorization;

        /// <summary>
        /// Authorization for items stored as PlugInItem; null until Start has created it and again
        /// after Close.
        /// </summary>
        private IItemAuthorization _drarivelItemAuthorizations;

        /// <summary>
        /// Read authorizations keyed by a host's GuidHost; lookups also try a host's GuidParent and
        /// an access control system manager Id.
        /// </summary>
        private readonly Dictionary<Guid, ICachedItemAuthorization> _cachedItemReadAuthorizations;

        /// <summary>
        /// Trigger authorizations keyed by GuidHost, created only for hosts of type EventServer and
        /// never for HttpEventServer.
        /// </summary>
        private readonly Dictionary<Guid, ICachedItemAuthorization> _cachedItemTriggerAuthorizations;

        /// <summary>
        /// Builds every authorization and security communication object this class holds.
        /// </summary>
        private readonly IItemAuthorizationFactory _itemAuthorizationFactory;

        /// <summary>
        /// Set by Close and checked under the write lock by the host handlers, so an event that was
        /// waiting on the lock changes nothing after shutdown; volatile because Close sets it
        /// without holding the lock.
        /// </summary>
        private volatile bool _close;

        /// <summary>
        /// A kind found in this set is routed to the access control lookup and to the access
        /// control user instead of the VMS user.
        /// </summary>
        private static readonly HashSet<Guid> AllAccessControlTypeIds = new HashSet<Guid>(VideoOS.Platform.AccessControl.Internal.AccessControlElements.AccessControlElementTypeIds.AllAccessControlTypeIds);

        /// <summary>
        /// The _item lookup is a simple dictionary that helps to find what access control plugin is related
        /// to a specific ItemId suitable for faster lookups.
        /// </summary>
        private readonly ConcurrentDictionary<string, Guid> _itemLookup;

        /// <summary>
        /// Makes every Dispose call after the first do nothing.
        /// </summary>
        private bool _disposed;

        /// <summary>
        /// Passed to every authorization and security communication the factory creates.
        /// </summary>
        private readonly IUserRepository _userRepository;

        /// <summary>
        /// Picks, for access control kinds, the user from a login's user list by matching the item
        /// id.
        /// </summary>
        private readonly AccessControlUserIdUtilities _accessControlUserUserIdUtilities;

        public PermissionManager(ItemRepository itemStatus, IItemAuthorizationFactory itemAuthorizationFactory,
            IUserRepository userRepository)
        {
            // userRepository is the only argument checked for null; the other two are stored as
            // given.
            _userRepository = userRepository ?? throw new ArgumentNullException(nameof(userRepository));
            _itemStatus = itemStatus;
            _itemAuthorizationFactory = itemAuthorizationFactory;
            _cachedItemReadAuthorizations = new Dictionary<Guid, ICachedItemAuthorization>();
            _cachedItemTriggerAuthorizations = new Dictionary<Guid, ICachedItemAuthorization>();
            _userIds = new Dictionary<string, IUser>();
            _itemLookup = new ConcurrentDictionary<string, Guid>();
            _itemAuthorizationLock = new ReaderWriterLockSlim();
            _userIdsLock = new ReaderWriterLockSlim();
            _accessControlUserUserIdUtilities = new AccessControlUserIdUtilities();
        }

        /// <summary>
        /// Initiates the PermissionManager for operation
        /// </summary>
        public void Start(IPacketHandlerProvider packetHandlerProvider)
        {
            // Stored first because each authorization built below receives this provider.
            _packetHandlerProvider = packetHandlerProvider ?? throw new ArgumentNullException(nameof(packetHandlerProvider));
            // Cleared so that host events are handled again if the manager is started after an
            // earlier Close.
            _close = false;
            // The whole scan runs under the write lock, so no lookup sees a partly filled set of
            // hosts.
            _itemAuthorizationLock.EnterWriteLock();
            try
            {
                // A device host is attached only if its parent appeared earlier in this
                // enumeration; a device listed before its event server parent is not attached
                // here.
                foreach (var configHost in ServerConfigManager.Instance.GetAllConfigHost())
                {
                    if (configHost.Type == ConfigHost.ServerType.EventServer || configHost.Type == ConfigHost.ServerType.HttpEventServer)
                    {
                        // Dictionary.Add throws on a duplicate key, so each GuidHost may appear
                        // only once and Start may not run twice without a Close in between.
                        _cachedItemReadAuthorizations.Add(configHost.GuidHost,
                            _itemAuthorizationFactory.CreateCachedIEventReadtemAuthorization(_itemStatus,
                                _packetHandlerProvider, _userRepository, configHost));

                        // HTTP event servers get a read authorization but never a trigger one.
                        if (configHost.Type == ConfigHost.ServerType.EventServer)
                            _cachedItemTriggerAuthorizations.Add(configHost.GuidHost, _itemAuthorizationFactory.CreateCachedEventTriggerItemAuthorization(_itemStatus, _packetHandlerProvider, _userRepository, configHost));
                    }
                    else if (configHost.Type == ConfigHost.ServerType.Device)
                    {
                        // A device host gets no authorization of its own. It is registered with
                        // its parent's read authorization when that authorization can serve
                        // several hosts, and ignored otherwise.
                        if (_cachedItemReadAuthorizations.TryGetValue(configHost.GuidParent, out var existingAuthorization))
                        {
                            if (existingAuthorization is IMultiConfigHostCachedItemAuthorization multiAuth)
                            {
                                multiAuth.AddConfigHost(configHost);
                            }
                        }
                    }
                }
            }
            finally
            {
                _itemAuthorizationLock.ExitWriteLock();
            }

            // These are created after the lock is released, so a FetchCache arriving in between
            // finds them null; FetchDrarivelItemAuthorizationCache polls for that case.
            _drarivelItemAuthorizations = _itemAuthorizationFactory.CreateDRARIVELItemAuthorization();
            _defaultItemAuthorization = _itemAuthorizationFactory.CreateDefaultItemAuthorization();

            // Subscribed after the initial fill, so host changes from this point on are applied by
            // the handlers further down.
            ServerConfigManager.Instance.ConfigHostAddedEvent += ConfigHostAddedEvent;
            ServerConfigManager.Instance.ConfigHostRemovedEvent += ConfigHostRemovedEvent;
            ServerConfigManager.Instance.ConfigHostChangedEvent += ConfigHostChangedEvent;
        }

        /// <summary>
        /// Evaluates user number and id (from log in) to see if user is allowed for type/id. If not, use should be denied.
        /// </summary>
        /// <param name="userIds">Which management server user to check permission for</param>
        /// <param name="type">object kind</param>
        /// <param name="id">object id in event server internal format</param>
        /// <returns>Authorization type for object</returns>
        public AuthorizationType CheckReadPermission(IUser[] userIds, Guid type, string id)
        {
            // Passes forceCheck as true, so this overload always asks the authorization to bypass
            // its cache.
            return CheckReadPermission(userIds, type, id, true);
        }

        /// <summary>
        /// Evaluates user number and id (from log in) to see if user is allowed for the object. If not, use should be denied.
        /// </summary>
        /// <param name="userIds">Which management server user to check permission for</param>
        /// <param name="id">object identification</param>
        /// <returns>Authorization type for object</returns>
        public AuthorizationType CheckReadPermission(IUser[] userIds, VideoOS.Platform.FQID id)
        {
            // Maps the FQID to its Kind and to its ObjectId as a string, then takes the same
            // forced path as the overload above.
            return CheckReadPermission(userIds, id.Kind, id.ObjectId.ToString());
        }

        /// <summary>
        /// Evaluates user id (from log in) to see if user is allowed for type/id.
        /// </summary>
        /// <param name="user">Which management server user to check permission for</param>
        /// <param name="type">object kind</param>
        /// <param name="id">object id in event server internal format</param>
        /// <param name="forceCheck">True indicates that the cache will not be used, it will
        /// always ask the right server for permission value.</param>
        /// <returns>Authorization type for object</returns>
        public AuthorizationType CheckReadPermission(IUser user, Guid type, string id, bool forceCheck)
        {
            // A single user must be given; the array overloads choose that user themselves.
            if (user == null)
                throw new ArgumentNullException(nameof(user));

            // The authorization is chosen from type and id only; the user plays no part in that
            // choice.
            var itemAuthorization = FindCorrectItemAuthorization(type, id);
            if (itemAuthorization != null)
                return itemAuthorization.CheckAuthorization(user, type, id, forceCheck);

            // None when no authorization matches, for example a camera whose parent host has no
            // read authorization.
            return AuthorizationType.None;
        }

        /// <summary>
        /// Evaluates user number and id (from log in) to see if user is allowed for type/id.
        /// </summary>
        /// <param name="userIds">Which management server user(s) to check permission for</param>
        /// <param name="type">object kind</param>
        /// <param name="id">object id in event server internal format</param>
        /// <param name="forceCheck">A bool that will bypass the cache, the correct up to date value will be fetched from the right authorization.</param>
        /// <returns>Authorization type for object</returns>
        public AuthorizationType CheckReadPermission(IUser[] userIds, Guid type, string id, bool forceCheck)
        {
            if (userIds == null)
                throw new ArgumentNullException(nameof(userIds));
            // An empty list is rejected rather than answered with None.
            if (userIds.Length == 0)
                throw new ArgumentException("userIds is empty");

            // For access control kinds the user is picked by item id, and for all other kinds the
            // VMS user is picked. A null result denies with None without asking any authorization.
            var userId = FindCorrectUserId(userIds, type, id);
            if (userId != null)
                return CheckReadPermission(userId, type, id, forceCheck);

            return AuthorizationType.None;
        }


        /// <summary>
        /// Evaluates user ids (from log in) to see if user is allowed for each type/id.
        /// </summary>
        /// <param name="userIds">Which management server user(s) to check the permission for</param>
        /// <param name="types">list of object kinds</param>
        /// <param name="ids">list of object ids in event server internal format</param>
        /// <param name="forceCheck">A bool that will bypass the cache, the correct up to date value will be fetched from the right authorization.</param>
        /// <returns>Authorization type for objects (returned in same order as in input lists (types and ids))</returns>
        public AuthorizationType[] CheckReadPermission(IUser[] userIds, Guid[] types, string[] ids, bool forceCheck)
        {
            if (userIds == null)
                throw new ArgumentNullException(nameof(userIds));
            if (userIds.Length == 0)
                throw new ArgumentException("userIds is empty");
            // All inputs are validated before any lookup, so a bad call does no partial work.
            if (types == null)
                throw new ArgumentNullException(nameof(types));
            if (ids == null)
                throw new ArgumentNullException(nameof(ids));
            if (types.Length == 0)
                throw new ArgumentException("Nothing to check, types.Length == 0", nameof(types));
            if (ids.Length == 0)
                throw new ArgumentException("Nothing to check, ids.Length == 0", nameof(ids));
            if (types.Length != ids.Length)
                throw new ArgumentException("Mismatch in types and ids length, types.Length != ids.Length", nameof(types));

            // Every slot is filled below, because each index lands in exactly one batch.
            var result = new AuthorizationType[ids.Length];
            // Items are grouped by the pair of authorization and user, so each pair makes one
            // batched call. The int kept with each item is its position in the input, used to
            // write results back in order.
            var batchGroupings = new Dictionary<Tuple<IItemAuthorization, IUser>, List<Tuple<Guid, string, int>>>();

            // Example: for two cameras with ids a and b on the same host plus one access control
            // id c, a and b form one batch holding indexes 0 and 1, and c forms its own batch
            // holding index 2.
            for (var ait = 0; ait < ids.Length; ait++)
            {
                var id = ids[ait];
                var type = types[ait];
                var itemAuthorization = FindCorrectItemAuthorization(type, id);
                var userId = FindCorrectUserId(userIds, type, id);

                // A new Tuple is built for the lookup and another for the Add; Tuple compares its
                // components by value, so both act as the same key, including pairs with a null
                // member.
                if (!batchGroupings.TryGetValue(Tuple.Create(itemAuthorization, userId), out var batches))
                {
                    batches = new List<Tuple<Guid, string, int>>();
                    batchGroupings.Add(Tuple.Create(itemAuthorization, userId), batches);
                }

                batches.Add(Tuple.Create(type, id, ait));
            }

            foreach (var batch in batchGroupings)
            {
                // A batch with no authorization or no user answers None for every item in it.
                if (batch.Key.Item1 != null && batch.Key.Item2 != null)
                {
                    // The ids and types are extracted in batch order, so result2[i] belongs to
                    // batch.Value[i].
                    var ids2 = batch.Value.ConvertAll(x => x.Item2).ToArray();
                    var types2 = batch.Value.ConvertAll(x => x.Item1).ToArray();
                    // One result per item is expected back, in the order sent; each is written to
                    // the original index stored in Item3.
                    var result2 = batch.Key.Item1.CheckAuthorization(batch.Key.Item2, types2, ids2, forceCheck);
                    for (var i = 0; i < result2.Length; i++)
                    {
                        var pos = batch.Value[i].Item3;
                        result[pos] = result2[i];
                    }
                }
                else
                {
                    for (var i = 0; i < batch.Value.Count; i++)
                    {
                        var pos = batch.Value[i].Item3;
                        result[pos] = AuthorizationType.None;
                    }
                }
            }

            return result;
        }


        /// <summary>
        /// Evaluates user id (from log in) to see if user is allowed for type/id.
        /// </summary>
        /// <param name="userIds">Which management server user to check permission for</param>
        /// <param name="itemId">object id in event server internal format</param>
        /// <returns>Authorization type for object</returns>
        public AuthorizationType CheckTriggerPermission(IUser[] userIds, Guid itemId)
        {
            if (userIds == null)
                throw new ArgumentNullException(nameof(userIds));
            if (userIds.Length == 0)
                throw new ArgumentException("userIds is empty");

            // Only the trigger dictionary is searched, so an item on an HTTP event server or
            // unknown host gives null, and access is then denied with None.
            var itemAuthorization = FindUserDefinedEventTriggerItemAuthorization(itemId.ToString());
            // The user is picked for the user-defined event namespace, while the check below is
            // made with kind TriggerEvent.
            var userId = FindCorrectUserId(userIds, VideoOS.Management.Common.SecurityNamespaceIdentifier.UserDefinedEvent, itemId.ToString());

            if (itemAuthorization == null)
                return AuthorizationType.None;

            // Always forces a fresh check, bypassing any cached trigger permission.
            return itemAuthorization.CheckAuthorization(userId, VideoOS.Platform.Kind.TriggerEvent, itemId.ToString(), true);
        }

        /// <summary>
        /// Swaps the security communication of the given host's read authorization and, for event
        /// servers, its trigger authorization. The cached authorization objects stay in place;
        /// other host types and hosts without an authorization are left untouched.
        /// </summary>
        public void ConfigHostChanged(Guid serverId)
        {
            // Read before taking the lock; the write lock then blocks lookups while the
            // communication objects are swapped.
            var configHost = ServerConfigManager.Instance.GetConfigHost(serverId);

            _itemAuthorizationLock.EnterWriteLock();
            try
            {
                if (!_close)
                {
                    // Device hosts are skipped, since their checks go through the parent's
                    // authorization.
                    if (configHost.Type == ConfigHost.ServerType.EventServer || configHost.Type == ConfigHost.ServerType.HttpEventServer)
                    {
                        if (_cachedItemReadAuthorizations.TryGetValue(configHost.GuidHost, out var existingItemReadAuthorization))
                        {
                            existingItemReadAuthorization.ChangeSecurityCommunication(_itemAuthorizationFactory
                                .CreateSecurityCommunication(_userRepository, configHost));
                        }
                        
                        if (_cachedItemTriggerAuthorizations.TryGetValue(configHost.GuidHost, out var existingTriggerAuthorization))
                        {
                            existingTriggerAuthorization.ChangeSecurityCommunication(_itemAuthorizationFactory
                                .CreateEventTriggerSecurityCommunication(_userRepository, configHost));
                        }
                    }
                }
            }
            finally
            {
                _itemAuthorizationLock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Routes by kind. The six device and event kinds go through the item's parent host, and
        /// access control kinds go through the access control system that holds the element.
        /// PlugInItem entries go to the DRARIVEL authorization and everything else to the default
        /// one. A null return means nothing matched, and callers then deny with None.
        /// </summary>
        private IItemAuthorization FindCorrectItemAuthorization(Guid type, string id)
        {
            IItemAuthorization itemAuthorization = null;

            // Looked up once before branching, because both the device branch and the PlugInItem
            // test use it; null for an unknown id.
            var item = _itemStatus.GetItem(id);
            if (type == VideoOS.Platform.Kind.Camera ||
                type == VideoOS.Platform.Kind.Microphone ||
                type == VideoOS.Platform.Kind.Speaker ||
                type == VideoOS.Platform.Kind.TriggerEvent ||
                type == VideoOS.Platform.Kind.Output ||
                type == VideoOS.Platform.Kind.InputEvent)
            {
                if (item != null && ServerConfigManager.Instance.GetConfigHost(item.ParentGuid) != null)
                {
                    var configHost = ServerConfigManager.Instance.GetConfigHost(item.ParentGuid);
                    if (configHost != null)
                    {
                        _itemAuthorizationLock.EnterReadLock();
                        try
                        {
                            // First try the parent host itself, which matches when the item's
                            // parent is an event server host.
                            if (_cachedItemReadAuthorizations.TryGetValue(configHost.GuidHost, out var existingAuthorization))
                            {
                                itemAuthorization = existingAuthorization;
                            }
                            else
                            {
                                // Otherwise the parent is a device host: item, then device host D
                                // whose GuidParent is E, then E's authorization, used only if D
                                // was registered with it.
                                if (_cachedItemReadAuthorizations.TryGetValue(configHost.GuidParent, out existingAuthorization))
                                {
                                    if (existingAuthorization is IMultiConfigHostCachedItemAuthorization multiAuth)
                                    {
                                        if (multiAuth.ContainsConfigHost(configHost.GuidHost))
                                            itemAuthorization = multiAuth;
                                    }
                                }
                            }
                        }
                        finally
                        {
                            _itemAuthorizationLock.ExitReadLock();
                        }
                    }
                }
            }
            else if (AllAccessControlTypeIds.Contains(type))
            {
                // Access control ids must parse as a Guid; any other id leaves the result null and
                // so gives None.
                if (Guid.TryParse(id, out var guid))
                {
                    // Fast path: the remembered plugin for this id is used only if the element
                    // still exists there with the same type id.
                    if (_itemLookup.TryGetValue(id, out var accessControlPlugin))
                    {
                        var accessControlSystem = AccessControlManager.Instance.GetAccessControlSystem(accessControlPlugin);
                        if (accessControlSystem != null)
                        {
                            var element = accessControlSystem.GetAccessControlSystemManager().GetAccessControlElement(guid);
                            if (element != null && element.TypeId == type)
                            {
                                _itemAuthorizationLock.EnterReadLock();
                                try
                                {
                                    // The read authorization is found by the access control system
                                    // manager's Id.
                                    if (_cachedItemReadAuthorizations.TryGetValue(accessControlSystem.GetAccessControlSystemManager().Id, out var existingAuthorization))
                                    {
                                        itemAuthorization = existingAuthorization;
                                    }
                                }
                                finally
                                {
                                    _itemAuthorizationLock.ExitReadLock();
                                }
                            }
                        }
                    }

                    // If the item was not found above or not able to communicate with the plugin we check all of them - and save it for a fast lookup next time
                    if (itemAuthorization == null)
                    {
                        var accessControlSystems = AccessControlManager.Instance.GetAccessControlSystems();
                        // The first system that knows the element wins. The mapping is stored even
                        // if no read authorization exists for that system, and the loop stops
                        // either way.
                        foreach (var system in accessControlSystems)
                        {
                            // Each entry is cast to the concrete AccessControlSystem type; an
                            // entry of any other type throws InvalidCastException.
                            var accessControlSystem = (VideoOS.EventServer.AccessControl.Domain.AccessControlSystem)system;
                            var element = accessControlSystem.GetAccessControlSystemManager().GetAccessControlElement(guid);
                            if (element != null)
                            {
                                //  the element exist in the current plugin
                                _itemLookup.AddOrUpdate(id, accessControlSystem.GetAccessControlSystemManager().Id,
                                    (key, oldValue) => { return accessControlSystem.GetAccessControlSystemManager().Id; });

                                _itemAuthorizationLock.EnterReadLock();
                                try
                                {
                                    if (_cachedItemReadAuthorizations.TryGetValue(accessControlSystem.GetAccessControlSystemManager().Id, out var existingAuthorization))
                                    {
                                        itemAuthorization = existingAuthorization;
                                    }

                                    // Breaking inside try still runs finally, so the read lock is
                                    // released before the loop ends.
                                    break;
                                }
                                finally
                                {
                                    _itemAuthorizationLock.ExitReadLock();
                                }
                            }
                        }
                    }
                }
            }
            else if (item is PlugInItem)
            {
                // Reached only for kinds outside both groups above.
                itemAuthorization = _drarivelItemAuthorizations;
            }
            else
            {
                itemAuthorization = _defaultItemAuthorization;
            }

            return itemAuthorization;
        }

        /// <summary>
        /// Uses the same host resolution as the device branch of FindCorrectItemAuthorization, but
        /// against the trigger dictionary and with no kind check.
        /// </summary>
        private IItemAuthorization FindUserDefinedEventTriggerItemAuthorization(string id)
        {
            var item = _itemStatus.GetItem(id);
            IItemAuthorization itemAuthorization = null;

            if (item != null && ServerConfigManager.Instance.GetConfigHost(item.ParentGuid) != null)
            {
                var configHost = ServerConfigManager.Instance.GetConfigHost(item.ParentGuid);
                if (configHost != null)
                {
                    _itemAuthorizationLock.EnterReadLock();
                    try
                    {
                        if (_cachedItemTriggerAuthorizations.TryGetValue(configHost.GuidHost, out var existingAuthorization))
                        {
                            itemAuthorization = existingAuthorization;
                        }
                        else
                        {
                            if (_cachedItemTriggerAuthorizations.TryGetValue(configHost.GuidParent, out existingAuthorization))
                            {
                                if (existingAuthorization is IMultiConfigHostCachedItemAuthorization multiAuth)
                                {
                                    if (multiAuth.ContainsConfigHost(configHost.GuidHost))
                                        itemAuthorization = multiAuth;
                                }
                            }
                        }
                    }
                    finally
                    {
                        _itemAuthorizationLock.ExitReadLock();
                    }
                }
            }

            return itemAuthorization;
        }

        /// <summary>
        /// Public so callers can pick the user the same way the checks do; the choice depends only
        /// on whether type is an access control kind.
        /// </summary>
        public IUser FindCorrectUserId(IUser[] userIds, Guid type, string id)
        {
            if (userIds == null)
            {
                throw new ArgumentNullException(nameof(userIds));
            }

            return !AllAccessControlTypeIds.Contains(type) ? 
                UserIdUtilities.FindVMSUserId(userIds) : 
                _accessControlUserUserIdUtilities.FindAccessControlUserIdByItemId(userIds, id);
        }

        /// <summary>
        /// Under the write lock, builds authorizations for a new host unless one already exists for
        /// its GuidHost, so a repeated add event changes nothing. Each new authorization is then
        /// primed with every logged-in user.
        /// </summary>
        private void ConfigHostAddedEvent(object sender, ConfigHost configHost)
        {
            _itemAuthorizationLock.EnterWriteLock();
            try
            {
                if (!_close)
                {
                    if (configHost.Type == ConfigHost.ServerType.EventServer || configHost.Type == ConfigHost.ServerType.HttpEventServer)
                    {
                        // Handles a host that Start already registered when the event arrives for
                        // it as well.
                        if (!_cachedItemReadAuthorizations.ContainsKey(configHost.GuidHost))
                        {
                            var eventReadTypedItemAuthorization =
                                _itemAuthorizationFactory.CreateCachedIEventReadtemAuthorization(_itemStatus, _packetHandlerProvider, _userRepository, configHost);
                            
                            _cachedItemReadAuthorizations.Add(configHost.GuidHost, eventReadTypedItemAuthorization);

                            // The user lock is nested inside the item write lock, so the user set
                            // cannot change during priming. A user added at the same moment is
                            // primed either here or by FetchCache's own pass over the read
                            // authorizations, possibly by both.
                            _userIdsLock.EnterReadLock();
                            try
                            {
                                foreach (var userId in _userIds.Values)
                                {
                                    eventReadTypedItemAuthorization.FetchCache(userId);
                                }
                            }
                            finally
                            {
                                _userIdsLock.ExitReadLock();
                            }
                        }

                        // Only EventServer hosts get a trigger authorization, and it is primed
                        // here for every user already logged in.
                        if (configHost.Type == ConfigHost.ServerType.EventServer && !_cachedItemTriggerAuthorizations.ContainsKey(configHost.GuidHost))
                        {
                            var eventTriggerTypedItemAuthorization =
                                _itemAuthorizationFactory.CreateCachedEventTriggerItemAuthorization(_itemStatus, _packetHandlerProvider, _userRepository, configHost);
                            
                            _cachedItemTriggerAuthorizations.Add(configHost.GuidHost, eventTriggerTypedItemAuthorization);

                            _userIdsLock.EnterReadLock();
                            try
                            {
                                foreach (var userId in _userIds.Values)
                                {
                                    eventTriggerTypedItemAuthorization.FetchCache(userId);
                                }
                            }
                            finally
                            {
                                _userIdsLock.ExitReadLock();
                            }
                        }
                            
                    }
                    else if (configHost.Type == ConfigHost.ServerType.Device)
                    {
                        // Same device handling as in Start: attach the host to the parent's
                        // multi-host read authorization if the parent is known.
                        if (_cachedItemReadAuthorizations.TryGetValue(configHost.GuidParent, out var existingAuthorization))
                        {
                            if (existingAuthorization is IMultiConfigHostCachedItemAuthorization multiAuth)
                            {
                                multiAuth.AddConfigHost(configHost);
                            }
                        }
                    }
                }
            }
            finally
            {
                _itemAuthorizationLock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Removes a host's authorizations under the write lock; each is closed before removal
        /// while no lookup can reach it.
        /// </summary>
        private void ConfigHostRemovedEvent(object sender, ConfigHost configHost)
        {
            _itemAuthorizationLock.EnterWriteLock();
            try
            {
                if (!_close)
                {
                    if (configHost.Type == ConfigHost.ServerType.EventServer || configHost.Type == ConfigHost.ServerType.HttpEventServer)
                    {
                        // A host without an entry is skipped, so a repeated remove event does
                        // nothing.
                        if (_cachedItemReadAuthorizations.TryGetValue(configHost.GuidHost, out var eventReadTypedItemAuthorization))
                        {
                            eventReadTypedItemAuthorization.Close();
                            _cachedItemReadAuthorizations.Remove(configHost.GuidHost);
                        }

                        if (configHost.Type == ConfigHost.ServerType.EventServer && _cachedItemTriggerAuthorizations.TryGetValue(configHost.GuidHost, out var eventTriggerTypedItemAuthorization))
                        {
                            eventTriggerTypedItemAuthorization.Close();
                            _cachedItemTriggerAuthorizations.Remove(configHost.GuidHost);
                        }

                        //Clean "Item lookup table"
                        var keys = _itemLookup.ToArray();
                        // Every entry is dropped, not only this host's, so later access control
                        // lookups rebuild their mapping through the full scan in
                        // FindCorrectItemAuthorization.
                        foreach (var kvp in keys)
                        {
                            _itemLookup.TryRemove(kvp.Key, out var _);
                        }
                    }
                    else if (configHost.Type == ConfigHost.ServerType.Device)
                    {
                        // A removed device host is detached from its parent's multi-host
                        // authorization; the parent's authorization stays.
                        if (_cachedItemReadAuthorizations.TryGetValue(configHost.GuidParent, out var existingAuthorization))
                        {
                            if (existingAuthorization is IMultiConfigHostCachedItemAuthorization multiAuth)
                            {
                                multiAuth.RemoveConfigHost(configHost);
                            }
                        }
                    }
                }
            }
            finally
            {
                _itemAuthorizationLock.ExitWriteLock();
            }
        }
        
        private void ConfigHostChangedEvent(object sender, ConfigHost configHost)
        {
            // ConfigHostChanged reads the host again from ServerConfigManager by its GuidHost.
            ConfigHostChanged(configHost.GuidHost);
        }

        /// <summary>
        /// Releases only the two locks and closes no authorization. Close must therefore run first,
        /// because it takes the item lock, and a disposed ReaderWriterLockSlim throws
        /// ObjectDisposedException.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    _itemAuthorizationLock.Dispose();
                    _userIdsLock.Dispose();
                }
                _disposed = true;
            }
        }

        /// <summary>
        /// Close permission manager
        /// </summary>
        public void Close()
        {
            // Unsubscribing first stops new host events; setting _close then makes any handler
            // already waiting on the lock do nothing.
            ServerConfigManager.Instance.ConfigHostAddedEvent -= ConfigHostAddedEvent;
            ServerConfigManager.Instance.ConfigHostRemovedEvent -= ConfigHostRemovedEvent;
            ServerConfigManager.Instance.ConfigHostChangedEvent -= ConfigHostChangedEvent;

            _close = true;

            if (_defaultItemAuthorization != null)
            {
                _defaultItemAuthorization.Close();
                _defaultItemAuthorization = null;
            }

            if (_drarivelItemAuthorizations != null)
            {
                _drarivelItemAuthorizations.Close();
                _drarivelItemAuthorizations = null;
            }

            // Both dictionaries are closed and emptied under the write lock, so no lookup picks up
            // a closed authorization.
            _itemAuthorizationLock.EnterWriteLock();
            try
            {
                foreach (var itemAuthorization in _cachedItemReadAuthorizations.Values)
                {
                    itemAuthorization.Close();
                }

                _cachedItemReadAuthorizations.Clear();

                foreach (var itemAuthorization in _cachedItemTriggerAuthorizations.Values)
                {
                    itemAuthorization.Close();
                }

                _cachedItemTriggerAuthorizations.Clear();
            }
            finally
            {
                _itemAuthorizationLock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Fetches permissions and caches them
        /// </summary>
        /// <param name="user">User that permission should be fetched for and cached for comparison</param>
        public void FetchCache(IUser user)
        {
            // Registers the user by Sid. Only the first call for a Sid fetches permissions, so a
            // repeated login with the same Sid fetches nothing.
            var fetchChildCaches = false;
            _userIdsLock.EnterWriteLock();
            try
            {
                if (!_userIds.ContainsKey(user.Sid))
                {
                    _userIds.Add(user.Sid, user);
                    fetchChildCaches = true;
                }
            }
            finally
            {
                _userIdsLock.ExitWriteLock();
            }

            if (fetchChildCaches)
            {
                // The read lock is enough, because the dictionaries are only iterated here.
                _itemAuthorizationLock.EnterReadLock();
                try
                {
                    foreach (var itemReadAuthorization in _cachedItemReadAuthorizations.Values)
                    {
                        itemReadAuthorization.FetchCache(user);
                    }
                }
                finally
                {
                    _itemAuthorizationLock.ExitReadLock();
                }

                // Runs without being awaited, so the caller does not wait up to the DRARIVEL retry
                // time, and exceptions from it are not observed.
                _ = FetchDrarivelItemAuthorizationCache(user);
                
                // Runs on the caller's thread once the DRARIVEL fetch has been started.
                _defaultItemAuthorization.FetchCache(user);
            }
        }

        private async Task FetchDrarivelItemAuthorizationCache(IUser user)
        {
            // Waits at most 5 × 2000 ms = 10 s for Start to create the DRARIVEL authorization; if it is
            // still null, the next line throws inside the unobserved task.
            for (var counter = 0; _drarivelItemAuthorizations == null && counter < 5; counter++)
            {
                // ConfigureAwait(false) avoids the continuation being executed on the caller's context
                await Task.Delay(2000).ConfigureAwait(false);
            }

            _drarivelItemAuthorizations.FetchCache(user);
        }

        /// <summary>
        /// Clears all cached permission for a user - should be used on user logout
        /// </summary>
        /// <param name="user">User that permission should be cleared</param>
        public void ClearCache(IUser user)
        {
            // Remove reports whether the Sid was registered, so only the call that actually
            // removes it clears the child caches and a repeat call does nothing.
            var clearChildCaches = false;
            _userIdsLock.EnterWriteLock();
            try
            {
                clearChildCaches = _userIds.Remove(user.Sid);
            }
            finally
            {
                _userIdsLock.ExitWriteLock();
            }

            if (clearChildCaches)
            {
                // Only the read authorizations are iterated, under the read lock as in FetchCache.
                _itemAuthorizationLock.EnterReadLock();
                try
                {
                    foreach (var itemReadAuthorization in _cachedItemReadAuthorizations.Values)
                    {
                        itemReadAuthorization.ClearCache(user);
                    }
                }
                finally
                {
                    _itemAuthorizationLock.ExitReadLock();
                }

                // Trigger authorizations are not cleared here, and this throws after Close because
                // the DRARIVEL authorization is null then.
                _drarivelItemAuthorizations.ClearCache(user);

                _defaultItemAuthorization.ClearCache(user);
            }
        }

        /// <summary>
        /// disposes the permission manager, cleans up resources
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
