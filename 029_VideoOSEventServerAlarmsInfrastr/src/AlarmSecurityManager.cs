/*
 * Works out which users and roles may see an object by asking a remote security service, and lists
 * the users of every role. Role members are expanded into user identities, following Windows
 * groups recursively, and each role's list is cached by role id. Start launches two background
 * threads that clear that cache: one when this host's configuration changes, one every 180
 * seconds. Close stops both threads and closes the service client. The shared client is rebuilt by
 * InitializeSecurityClient when it is missing, not open, or a query fails. A role counts as
 * permitted when its first member passes the service's object check and the global read and write
 * alarm authorization.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Security.Principal;
using System.ServiceModel;
using System.Threading;

using VideoOS.Common.UserAuthentication;
using VideoOS.EventServer.Alarms.Domain.Authorization;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Infrastructure;
using VideoOS.EventServer.Common.Infrastructure.ActiveDirectory;
using VideoOS.EventServer.Common.Infrastructure.Authorization;
using VideoOS.EventServer.Common.Infrastructure.Logging;
using VideoOS.EventServer.Common.Domain.Items;
using VideoOS.Management.Common;
using RoleInfo = VideoOS.Management.Client.Proxy.RoleInfo;
using VideoOS.Management.VmoClient.Proxy;
using VideoOS.Platform;
using VideoOS.EventServer.Events.Domain.Utils;

namespace VideoOS.EventServer.Alarms.Infrastructure
{
    /// <summary>
    /// Holds one security service client per instance, for the host named by the server's default
    /// host guid. The role cache is read and written by request threads and cleared by the two
    /// background threads, so all access to it goes through _securityCacheLock.
    /// </summary>
    public class AlarmSecurityManager : IAlarmSecurityManager
    {
        private readonly IPacketHandlerProvider _packetHandlerProvider;
        private readonly IAlarmAuthorization _alarmAuthorization;
        private readonly IServerConfigManager _serverServerConfigManager;
        private readonly IFullyQualifiedIdentifierProvider _typeConverter;
        private ConfigHost _configHost;
        private NetworkCredential _networkCredentials;
        private readonly ISecurityServiceClientFactory _securityServiceClientFactory;
        /// <summary>
        /// Starting timeout handed to the client factory on the first connection attempt.
        /// InitializeSecurityClient doubles it after each timeout.
        /// </summary>
        private readonly int _bindingTimeout = 10000; // In ms
        /// <summary>
        /// Shared limit for the connection loop in InitializeSecurityClient and for the query retry
        /// loops in GetRoleIds and GetPermittedRoleIds.
        /// </summary>
        private readonly int _maxTryCount = 3;
        /// <summary>
        /// Replaced by InitializeSecurityClient and used by every query method. It stays null until
        /// the first call that needs it.
        /// </summary>
        private SecurityServiceClient _securityClient;
        private object _securityCacheLock = new object();
        private AlarmSecurityCache _securityCache = new AlarmSecurityCache();
        private Thread _cacheUpdateThreadConf;
        private Thread _cacheUpdateThreadTime;
        /// <summary>
        /// Volatile so that both cache threads see the stop request set by Close without needing a
        /// lock.
        /// </summary>
        private volatile bool _exit = false;

        public AlarmSecurityManager(IPacketHandlerProvider packetHandlerProvider, IAlarmAuthorization alarmAuthorization, IServerConfigManager serverServerConfigManager, IFullyQualifiedIdentifierProvider typeConverter, ISecurityServiceClientFactory securityServiceClientFactory)
        {
            _packetHandlerProvider = packetHandlerProvider ?? throw new ArgumentNullException("packetHandlerProvider");
            _alarmAuthorization = alarmAuthorization ?? throw new ArgumentNullException("alarmAuthorization");
            _serverServerConfigManager = serverServerConfigManager ?? throw new ArgumentNullException("serverServerConfigManager");
            _typeConverter = typeConverter ?? throw new ArgumentNullException("typeConverter");
            _securityServiceClientFactory = securityServiceClientFactory ?? throw new ArgumentNullException("securityServiceClientFactory");
            // The host and its credentials are resolved once here. Later configuration changes do
            // not alter the address, port or credentials used to connect.
            _configHost = _serverServerConfigManager.GetConfigHost(_serverServerConfigManager.DefaultHostGuid);
            // A direct cast, so Credentials that are not a NetworkCredential throw
            // InvalidCastException during construction.
            _networkCredentials = (NetworkCredential)_configHost.Credentials;
        }

        public void Start()
        {
            // Both threads are background threads, so they do not keep the process alive if Close
            // is never called. Their names include the host address.
            _cacheUpdateThreadConf = new Thread(new ThreadStart(UpdateCacheConfiguration), VideoOS.Central.Util.ThreadConstants.DefaultThreadStackSize);
            _cacheUpdateThreadConf.Name = string.Format(CultureInfo.InvariantCulture, "UpdateCacheConfiguration_{0}", _configHost.Address);
            _cacheUpdateThreadConf.IsBackground = true;
            _cacheUpdateThreadConf.Start();

            _cacheUpdateThreadTime = new Thread(new ThreadStart(UpdateCacheTime), VideoOS.Central.Util.ThreadConstants.DefaultThreadStackSize);
            _cacheUpdateThreadTime.Name = string.Format(CultureInfo.InvariantCulture, "UpdateCacheTime_{0}", _configHost.Address);
            _cacheUpdateThreadTime.IsBackground = true;
            _cacheUpdateThreadTime.Start();
        }

        public void Close()
        {
            // Set before the joins so that both loops see it and leave. The configuration thread
            // checks it every 50 ms; the timer thread checks it after each one-second sleep, so a
            // join can wait about a second.
            _exit = true;
            if (_cacheUpdateThreadConf != null && _cacheUpdateThreadConf.IsAlive)
            {
                _cacheUpdateThreadConf.Join();
                _cacheUpdateThreadConf = null;
            }
            if (_cacheUpdateThreadTime != null && _cacheUpdateThreadTime.IsAlive)
            {
                _cacheUpdateThreadTime.Join();
                _cacheUpdateThreadTime = null;
            }
            if (_securityClient != null)
            {
                // Only Opened or Created clients are closed. A client that is faulted or already
                // closing is left as it is.
                if (_securityClient.State == CommunicationState.Opened || _securityClient.State == CommunicationState.Created)
                {
                    try
                    {
                        _securityClient.Close();
                    }
                    catch (Exception)
                    {
                        //Avoid unhandled exception. Close consumer
                    }
                }
            }
        }

        public ReadOnlyCollection<IUser> GetAllUsers()
        {
            List<Identity> identities = new List<Identity>();
            // The client is rebuilt only when it is null or not open. Any failure from
            // InitializeSecurityClient after its retries propagates to the caller.
            if (_securityClient == null || _securityClient.State != CommunicationState.Opened)
            {
                InitializeSecurityClient();
            }

            foreach (string roleId in GetRoleIds())
            {
                identities.AddRange(GetUsersFromRole(roleId));
            }

            // Users from all roles are de-duplicated by Sid, ignoring case. The first identity
            // seen for a Sid is kept, and later copies from other roles are dropped without
            // merging their MemberOf.
            Dictionary<string, IUser> users = new Dictionary<string, IUser>(StringComparer.InvariantCultureIgnoreCase);
            foreach (Identity identity in identities)
            {
                if (!users.ContainsKey(identity.Sid))
                {
                    UserType userType = ParseIdentityType(identity.Type);
                    User user = new User
                    {
                        Name = identity.Domain + "/" + identity.AccountName,
                        Sid = identity.Sid,
                        LocalSid = string.Empty,
                        Deleted = identity.Deleted,
                        Description = identity.Description,
                        DisplayName = identity.DisplayName,
                        DistinguishedName = identity.DistinguishedName,
                        MemberOf = identity.MemberOf,
                        Members = identity.Members,
                        Type = userType,
                        Guid = Guid.Empty,
                        Username = string.Empty,
                        Password = string.Empty,
                        SystemId = Guid.Empty
                    };
                    users.Add(user.Sid, user);
                }
            }

            return new List<IUser>(users.Values).AsReadOnly();
        }

        public ReadOnlyCollection<IUser> GetUsersPermittedByObject(string objectId)
        {
            // Keyed by Sid with the default comparer. A user reached through several roles appears
            // once, and its MemberOf becomes the union of the roles' MemberOf arrays.
            IDictionary<string, Identity> identities = new Dictionary<string, Identity>();
            if (_securityClient == null || _securityClient.State != CommunicationState.Opened)
            {
                InitializeSecurityClient();
            }

            // Throws AlarmServiceFaultException if the service cannot be reached after the retries
            // in GetPermittedRoleIds.
            List<string> roleIds = GetPermittedRoleIds(objectId);
            if (roleIds.Count == 0)
            {
                // If we have no roles with permission assigned to this object we will return all roles to override and synchronize as NO_ACCESS roles
                RoleInfo[] roles = _securityClient.QueryRoles();
                foreach (RoleInfo role in roles)
                {
                    roleIds.Add(role.Id);
                }
            }
            foreach (string roleId in roleIds)
            {
                foreach (Identity identity in GetUsersFromRole(roleId))
                {
                    Identity testIdentity;
                    if (identities.TryGetValue(identity.Sid, out testIdentity))
                    {
                        // Overriden
                        HashSet<string> memberRoles = new HashSet<string>(testIdentity.MemberOf);
                        memberRoles.UnionWith(identity.MemberOf);
                        testIdentity.MemberOf = memberRoles.ToArray();
                    }
                    else
                    {
                        identities.Add(identity.Sid, identity);
                    }
                }
            }

            // Each merged identity is mapped to a User the same way as in GetAllUsers. The local
            // fields (Guid, Username, Password, SystemId) are left empty.
            return identities.Values.Select(identity => 
            {
                UserType userType = ParseIdentityType(identity.Type);
                return (IUser) new User
                {
                    Name = identity.Domain + "/" + identity.AccountName,
                    Sid = identity.Sid,
                    LocalSid = string.Empty,
                    Deleted = identity.Deleted,
                    Description = identity.Description,
                    DisplayName = identity.DisplayName,
                    DistinguishedName = identity.DistinguishedName,
                    MemberOf = identity.MemberOf,
                    Members = identity.Members,
                    Type = userType,
                    Guid = Guid.Empty,
                    Username = string.Empty,
                    Password = string.Empty,
                    SystemId = Guid.Empty
                };
            }).ToList().AsReadOnly();
        }

        /// <summary>
        /// Chooses the action that the service checks for the object. User-defined events use
        /// TRIGGER_EVENT and everything else uses GENERIC_READ. A FaultException from the class
        /// query falls back to DEVICEVISIBLE. Any other error is logged and null is returned, and
        /// that null is then passed on as the action id.
        /// </summary>
        private string GetSecurityActionId(string objectId)
        {
            try
            {
                string objectClass = _securityClient.QueryObjectClass(objectId);
                return objectClass == "USER_DEFINED_EVENT" ? "TRIGGER_EVENT" : "GENERIC_READ";
            }
            catch (FaultException)
            {
                return "DEVICEVISIBLE";
            }
            catch (Exception ex)
            {
                Log.Debug("GetSecurityActionId", string.Format(CultureInfo.InvariantCulture, "Error querying object class: Error: {0}", ex.Message));
                return null;
            }

        }

        /// <summary>
        /// Lists the ids of all roles, with no permission filter. Example: tryCount starts at 3,
        /// and after the post-decrement it reads 2, then 1, then 0. A failure on the third attempt
        /// (tryCount == 0) is rethrown. Failures before that rebuild the client and try again. The
        /// final error is wrapped as a SecurityServerCommunication fault.
        /// </summary>
        private List<string> GetRoleIds()
        {
            try
            {
                int tryCount = _maxTryCount;
                List<string> roleIds = new List<string>();
                while (tryCount-- > 0)
                {
                    try
                    {
                        RoleInfo[] roleInfoList = _securityClient.QueryRoles();
                        foreach (RoleInfo role in roleInfoList)
                        {
                            roleIds.Add(role.Id);
                        }

                        break;
                    }
                    catch (Exception)
                    {
                        if (tryCount == 0)
                        {
                            throw;
                        }

                        InitializeSecurityClient();
                    }
                }

                return roleIds;
            }
            catch (Exception ex)
            {
                Log.Debug("GetPermittedRoleIds", string.Format(CultureInfo.InvariantCulture, "Error getting permitted roles: Error: {0}", ex.Message));
                throw new AlarmServiceFaultException(ex.Message, AlarmFaultType.SecurityServerCommunication, ex);
            }
        }

        /// <summary>
        /// Public entry used by GetUsersPermittedByObject. The whole query pass runs inside the
        /// retry loop, so a failure anywhere in it, including a single role's member query,
        /// rebuilds the client and starts the pass again. This gives at most three attempts.
        /// </summary>
        public List<string> GetPermittedRoleIds(string objectId)
        {
            try
            {                
                int tryCount = _maxTryCount;
                List<string> roleIds = new List<string>();

                // For getting a user or role back from querying roles, RoleInfo.Id will represent
                // the user/role sid. At least one member must be present in every role otherwise
                // it is impossible to resolve the type of the role.
                RoleInfo[] roleInfoList = null;

                while (tryCount-- > 0)
                {
                    try
                    {
                        // We need to do this in here because we might have to reinitialize the security client but we would still
                        // like to try to query the roles again.
                        roleInfoList = _securityClient.QueryRoles();                        
                        // Worked out once per attempt and reused for every role's permission
                        // check.
                        string securityActionId = GetSecurityActionId(objectId);

                        foreach (RoleInfo role in roleInfoList)
                        {
                            Identity[] members = _securityClient.QueryRoleMembers(role.Id);
                            // A role with no members cannot be checked and is never added.
                            if (members != null && members.Length > 0)
                            {
                                // Starts as permitted. It stays true for access-control object
                                // kinds and when the service faults with a message starting with
                                // VMO60012; any other VMO fault is rethrown and triggers a retry.
                                bool[] isPermitted = {true};
                                FQID fqid = _typeConverter.GetFQID(objectId);
                                if (fqid == null || !EventServerTypes.IsAccessControlType(fqid.Kind))
                                {
                                    try
                                    {
                                        // Only the role's first member is asked about, and its
                                        // answer stands for the whole role.
                                        isPermitted = _securityClient.IsPermittedByObjectList(members[0].Sid, securityActionId, new string[] { objectId });
                                    }
                                    catch (FaultException<VMOExceptionDetail> ex)
                                    {
                                        if (!ex.Message.StartsWith("VMO60012:", StringComparison.OrdinalIgnoreCase))
                                        {
                                            throw;
                                        }
                                    }
                                }
                                if (isPermitted[0])
                                {
                                    // A minimal User carrying only Sid, LocalSid and Type, which
                                    // is what the global authorization check receives.
                                    IUser[] userIds =
                                    {
                                        new User
                                        {
                                            Sid = members[0].Sid,
                                            LocalSid = members[0].Sid,
                                            Type = IsBasicUser(members[0].Sid, roleInfoList) ? UserType.BasicUser : UserType.WindowsUser,
                                        },
                                    };

                                    // The role must also pass both the global read and the global
                                    // write alarm checks before it is counted.
                                    if (CheckGlobalAuthorization(userIds))
                                    {
                                        roleIds.Add(role.Id);
                                    }
                                }
                            }
                        }

                        break;
                    }
                    catch (Exception)
                    {
                        if (tryCount == 0)
                        {
                            throw;
                        }

                        InitializeSecurityClient();
                    }
                }

                return roleIds;
            }
            catch (Exception ex)
            {
                Log.Debug("GetPermittedRoleIds", string.Format(CultureInfo.InvariantCulture, "Error getting permitted roles: Error: {0}", ex.Message));
                throw new AlarmServiceFaultException(ex.Message, AlarmFaultType.SecurityServerCommunication, ex);
            }
        }

        /// <summary>
        /// Classifies a sid string. A Guid-formatted sid is a basic user unless it equals some
        /// role's Id, ignoring case. Strings that do not start with S are not basic users.
        /// </summary>
        private static bool IsBasicUser(string sid, IEnumerable<RoleInfo> roleInfoList)
        {
            Guid userId;
            if (Guid.TryParse(sid, out userId))
                return roleInfoList.All(r =>
                    !string.Equals(r.Id, sid, StringComparison.OrdinalIgnoreCase));
            if (!sid.StartsWith("S", StringComparison.OrdinalIgnoreCase))
                return false;

            // The SecurityIdentifier constructor throws for a string that starts with S but is not
            // a valid SID form. That exception escapes into the retry loop of GetPermittedRoleIds.
            SecurityIdentifier securityIdentifier = new SecurityIdentifier(sid);
            byte[] binarySid = new byte[securityIdentifier.BinaryLength];
            securityIdentifier.GetBinaryForm(binarySid, 0);
            int subAuthorityCount;
            ulong identifierAuthority;
            uint[] subAuthorities = IdentityAccessor.DecodeSid(binarySid, out subAuthorityCount, out identifierAuthority);
            // Only a SID whose identifier authority and first sub-authority equal these fixed
            // values is treated as a basic user; all other SIDs count as Windows users.
            return identifierAuthority == 9ul && subAuthorities[0] == 2374562217u;
        }

        /// <summary>
        /// Turns the throwing authorization checks into a boolean. Only AlarmServiceFaultException
        /// means "not authorized"; any other exception propagates.
        /// </summary>
        private bool CheckGlobalAuthorization(IUser[] userIds)
        {
            try
            {
                _alarmAuthorization.ThrowIfCannotRead(userIds);
                _alarmAuthorization.ThrowIfCannotWrite(userIds);
                return true;
            }
            catch (AlarmServiceFaultException)
            {
                return false;
            }
        }

        #region Private methods

        /// <summary>
        /// Runs on its own thread until _exit is set. If the host type has no packet handler, the
        /// method returns at once and only the timer thread clears the cache.
        /// </summary>
        private void UpdateCacheConfiguration()
        {
            try
            {
                IPacketHandler ph = _packetHandlerProvider.GetPacketHandler(_configHost.Type);
                if (ph != null)
                {
                    var queue = ph.Queue;
                    Guid hostId = _configHost.GuidHost;
                    // Registers for ConfigurationChanged messages only. The returned category is
                    // used for every Count and Dequeue call and is unregistered in the finally
                    // block, even when the loop ends by exception.
                    int category = queue.RegisterRecipient(new List<MessageType> { MessageType.ConfigurationChanged, });
                    try
                    {
                        while (!_exit)
                        {
                            try
                            {
                                if (queue.Count(category) > 0)
                                {
                                    Msg msg = queue.Dequeue(category);
                                    if (msg != null)
                                    {
                                        // Messages from other servers are dequeued and discarded.
                                        // Only this host's configuration changes empty the whole
                                        // role cache.
                                        if (msg.ServerId.Equals(hostId) && msg.MessageId == MessageType.ConfigurationChanged)
                                        {
                                            Log.Debug("UpdateCacheConfiguration", "Configuration changed - security cache cleared");
                                            lock (_securityCacheLock)
                                            {
                                                _securityCache.Clear();
                                            }
                                        }
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                // Errors inside one poll are logged and the loop continues after
                                // the 50 ms sleep, so a single bad message does not stop the
                                // thread.
                                Log.Debug("UpdateCacheConfiguration", string.Format(CultureInfo.InvariantCulture, "Error in configuration changed main loop with message: {0}", ex.Message));
                            }

                            System.Threading.Thread.Sleep(50);
                        }
                    }
                    finally
                    {
                        queue.UnregisterRecipient(category);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error("UpdateCacheConfiguration", string.Format(CultureInfo.InvariantCulture, "Error in configuration changed main loop with message: {0}", ex.Message), ex);
            }
        }

        /// <summary>
        /// Clears the cache every 180 one-second steps, about every three minutes. It sleeps in
        /// one-second steps so that Close does not wait for the full period.
        /// </summary>
        private void UpdateCacheTime()
        {
            try
            {
                while (!_exit)
                {
                    for (int step = 0; step < 180 && !_exit; step++)
                    {
                        System.Threading.Thread.Sleep(1000);
                    }
                    if (!_exit)
                    {
                        Log.Debug("UpdateCacheTime", "Security cache cleared based on timer");
                        lock (_securityCacheLock)
                        {
                            _securityCache.Clear();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error("UpdateCacheConfiguration", string.Format(CultureInfo.InvariantCulture, "Error in configuration changed main loop with message: {0}",ex.Message), ex);
            }
        }

        /// <summary>
        /// Returns a role's users, expanded through groups. A cache hit returns the cached list
        /// instance itself rather than a copy.
        /// </summary>
        private List<Identity> GetUsersFromRole(string roleId)
        {
            // First check if role is in cache
            lock (_securityCacheLock)
            {
                if (_securityCache.Contains(roleId))
                {
                    Log.Debug("GetUsersFromRole", string.Format(CultureInfo.InvariantCulture, "Cache hit for role with id='{0}'", roleId));
                    return _securityCache[roleId].Identities;
                }
            }

            // The service query and group expansion run outside the lock, so two threads can both
            // miss and both query the same role.
            List<Identity> users = new List<Identity>();
            HashSet<string> handledIdentities = new HashSet<string>();

            // Try to get all members from this role
            Identity[] identities = QueryRoleMemebers(roleId);
            // A null member list returns an empty list that is not cached, so the next call
            // queries the service again.
            if (identities == null)
            {
                Log.Debug(this, string.Format(CultureInfo.InvariantCulture, "A null identity was returned when querying the following role: {0}", roleId));
                return users;
            }

            foreach (Identity identity in identities)
            {
                GetUsersFromIdentity(handledIdentities, users, identity);
            }


            // Store in cache
            lock (_securityCacheLock)
            {
                // Checked again because another thread may have cached this role while the lock
                // was released. In that case the first stored list is kept and this thread's list
                // is only returned.
                if (!_securityCache.Contains(roleId))
                {
                    _securityCache.AddIdentities(roleId, users);
                }
            }

            return users;
        }

        private Identity[] QueryRoleMemebers(string roleId)
        {
            // Ad-hoc fix for client memberOf not being filled as it should be
            Identity[] members = _securityClient.QueryRoleMembers(roleId);
            // A null result is returned as is. An empty MemberOf is filled with the
            // queried role so that later merges know which role the user came from.
            if (members == null)
            {
                return null;
            }
            foreach (Identity member in members)
            {
                if (member != null)
                {
                    if (member.MemberOf == null || member.MemberOf.Length == 0)
                    {
                        member.MemberOf = new[]{roleId};
                    }
                }
            }
            return members;
        }

        /// <summary>
        /// Recursively adds user identities to users. handledIdentities holds every Sid already
        /// visited for this role, which stops cycles between nested groups and repeated users. Null
        /// identities and identities of type Role or UnknownIdentityType add nothing.
        /// </summary>
        private void GetUsersFromIdentity(HashSet<string> handledIdentities, List<Identity> users, Identity identity)
        {
            if (identity == null || handledIdentities.Contains(identity.Sid))
            {
                return;
            }
            handledIdentities.Add(identity.Sid);

            const int defaultPageSize = 100;
            if (identity.Type == IdentityType.WindowsUser || identity.Type == IdentityType.BasicUser)
            {
                // ignore machine accounts that is ending with "$"
                if (!identity.AccountName.TrimEnd().EndsWith("$", StringComparison.OrdinalIgnoreCase))
                {
                    users.Add(identity);
                }
            }
            else if (identity.Type == IdentityType.WindowsGroup)
            {
                // Reads the group itself to get the Sids of its direct members from
                // members[0].Members.
                Identity[] members = _securityClient.ReadIdentities(SearchFactor.Sid, new[] { identity.Sid }, QueryMembership.Direct);
                if (members == null)
                {
                    Log.Debug(this, string.Format(CultureInfo.InvariantCulture, "A null identity group list was returned when querying with the following sid: {0}", identity.Sid));
                    return;
                }

                if (members.Length == 0 || members[0].Members == null || members[0].Members.Length == 0)
                {
                    // No need to go deeper, the group seems to be empty
                }
                else
                {
                    // Split default page size queries
                    int arrayStart = 0;
                    int arrayEnd = defaultPageSize;
                    // Resolves member Sids in pages of 100. Example with 250 members: the pages
                    // are [0,100), [100,200), then 200 to 300 with the end clamped to 250. Start
                    // then becomes 300, which is not below 250, so the loop ends.
                    while (arrayStart < members[0].Members.Length)
                    {
                        if (arrayEnd > members[0].Members.Length)
                        {
                            // Adjust end for the last iteration
                            arrayEnd = members[0].Members.Length;
                        }

                        // We use array end which is not inclusive thats why we substract the array start
                        string[] sids = new string[arrayEnd - arrayStart];
                        Array.Copy(members[0].Members, arrayStart, sids, 0, arrayEnd - arrayStart);
                        // Each resolved member is fed back into GetUsersFromIdentity. Nested
                        // groups are expanded the same way, and their users land in the same list.
                        Identity[] identityList = _securityClient.ReadIdentities(SearchFactor.Sid, sids, QueryMembership.Direct);
                        if (identityList == null)
                        {
                            Log.Debug(this, string.Format(CultureInfo.InvariantCulture, "A null identity member list was returned when querying with the following sids: {0}", string.Join(",", sids)));
                        }
                        else
                        {
                            foreach (Identity member in identityList)
                            {
                                GetUsersFromIdentity(handledIdentities, users, member);
                            }
                        }

                        // Increment to the next page
                        arrayStart += defaultPageSize;
                        arrayEnd += defaultPageSize;
                    }
                }
            }
        }

        /// <summary>
        /// Creates and opens a new client, with at most _maxTryCount attempts. A
        /// CommunicationException aborts the client and is rethrown at once, without a retry.
        /// </summary>
        protected void InitializeSecurityClient()
        {
            int tryCount = 0;
            int timeOut = _bindingTimeout;
            while (tryCount < _maxTryCount)
            {
                try
                {
                    _securityClient = _securityServiceClientFactory.CreateSecurityServiceClient(_configHost.Address, _configHost.Port, _networkCredentials, timeOut);
                    _securityClient.Open();
                }
                catch (CommunicationException)
                {
                    _securityClient.Abort();
                    _securityClient = null;
                    throw;
                }
                catch (TimeoutException ex)
                {
                    // Example with three timeouts in a row: the attempts use 10000, 20000 and
                    // 40000 ms, and the third timeout is rethrown.
                    tryCount++;
                    if (tryCount == _maxTryCount)
                    {
                        throw;
                    }

                    timeOut *= 2;
                    string message = ex.Message;
                    if (ex.InnerException != null)
                    {
                        message = ex.InnerException.Message;
                    }
                    Log.Debug("AlarmSecurityManager", string.Format(CultureInfo.InvariantCulture, "Error creating security client: Attempt #{0} with error: {1}", tryCount, message));
                    continue;
                }
                catch (Exception ex)
                {
                    // Errors other than communication or timeout errors are retried without
                    // raising the timeout. The inner exception's message is logged when there is
                    // one.
                    tryCount++;
                    if (tryCount == _maxTryCount)
                    {
                        throw;
                    }

                    string message = ex.Message;
                    if (ex.InnerException != null)
                    {
                        message = ex.InnerException.Message;
                    }

                    Log.Debug("AlarmSecurityManager", string.Format(CultureInfo.InvariantCulture, "Error creating security client: Attempt #{0} with error: {1}", tryCount, message));
                    continue;
                }
                // Reached only after Open succeeds, which ends the retry loop.
                break;
            }
        }

        /// <summary>
        /// Maps each identity type to the user type of the same name. Values not listed fall back
        /// to UnknownIdentityType.
        /// </summary>
        private static UserType ParseIdentityType(IdentityType identityType)
        {
            switch (identityType)
            {
                case IdentityType.BasicUser:
                    return UserType.BasicUser;
                case IdentityType.Role:
                    return UserType.Role;
                case IdentityType.UnknownIdentityType:
                    return UserType.UnknownIdentityType;
                case IdentityType.WindowsGroup:
                    return UserType.WindowsGroup;
                case IdentityType.WindowsUser:
                    return UserType.WindowsUser;
                default:
                    return UserType.UnknownIdentityType;
            }
        }
        #endregion
    }
}
