/*
 * Resolves which users may see alarms for a given object by asking the management server's
 * security service about roles, role members and per-object permissions, then expanding Windows
 * groups into individual users. Queries go through one shared security client, which every public
 * method reopens when it is missing or not open, and a failed query recreates it before retrying.
 * Per-role member lists are kept in a cache guarded by one lock; two background threads started by
 * Start clear it, one when a configuration-loaded message arrives for this host and one every
 * three minutes. Close stops both threads through a shared volatile flag before closing the
 * client.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.ServiceModel;
using System.Security.Principal;
using System.Threading;
using System.Diagnostics.CodeAnalysis;

using VideoOS.Platform;
using VideoOS.Management.Common;
using VideoOS.Management.VmoClient.Proxy;

using VideoOS.Event.Server.ActiveDirectory;
using VideoOS.Event.Server.Communication;
using VideoOS.Event.Server.Communication.Data;
using VideoOS.Event.Server.DB.AlarmDbHandlers;
using VideoOS.Event.Server.UserValidation.Data;
using VideoOS.Event.Server.Utils;
using VideoOS.Event.Server.WebService.Alarm;
using VideoOS.Event.Server.Utils.Loggers;
using VideoOS.EventServer.Common.Infrastructure;
using VideoOS.EventServer.Common.Domain;
using RoleInfo = VideoOS.Management.Client.Proxy.RoleInfo;

namespace VideoOS.Event.Server.Alarm
{
    /// <summary>
    /// Start must be called for the cache to be cleared at all. Close must be called to stop the
    /// two threads it starts.
    /// </summary>
    public class AlarmSecurityManagerVMO : AlarmSecurityManagerBase
    {
        /// <summary>
        /// Created lazily by InitializeSecurityClient and replaced whenever a query fails and the
        /// code retries.
        /// </summary>
        SecurityServiceClient _securityClient;
        VideoOS.EventServer.Common.Domain.ConfigHost _configHost;
        System.Net.NetworkCredential _networkCredentials;
        /// <summary>
        /// Guards _securityCache, which request threads read and fill while both background threads
        /// clear it.
        /// </summary>
        object _securityCacheLock = new object();
        AlarmSecurityCache _securityCache;
        Thread _cacheUpdateThreadConf;
        Thread _cacheUpdateThreadTime;
        Server _server;
        /// <summary>
        /// Starting binding timeout for the client, doubled after each timeout while connecting.
        /// </summary>
        readonly int _bindingTimeout = 10000;
        /// <summary>
        /// Shared attempt limit for both connecting and the role queries.
        /// </summary>
        readonly int _maxTryCount = 3;
        /// <summary>
        /// Volatile so both background loops see the stop request that Close sets from another
        /// thread.
        /// </summary>
        volatile bool _exit;

        /// <summary>
        /// Takes the host entry and its credentials from the default host in the server
        /// configuration; the credentials must be a NetworkCredential or the cast throws.
        /// </summary>
        public AlarmSecurityManagerVMO(Server server)
        {
            _securityCache = new AlarmSecurityCache();
            _configHost = ServerConfigManager.Instance.GetConfigHost(ServerConfigManager.Instance.DefaultHostGuid);
            _networkCredentials = (System.Net.NetworkCredential)_configHost.Credentials;
            _server = server;
        }

        /// <summary>
        /// Both threads are background threads, so they do not keep the process alive if Close is
        /// never called.
        /// </summary>
        public void Start()
        {
            // Cache update thread on configuration changed
            _cacheUpdateThreadConf = new Thread(UpdateCacheConfiguration, VideoOS.Central.Util.ThreadConstants.DefaultThreadStackSize);
            _cacheUpdateThreadConf.Name = string.Format(CultureInfo.InvariantCulture, "UpdateCacheConfiguration_{0}", _configHost.Address);
            _cacheUpdateThreadConf.IsBackground = true;
            _cacheUpdateThreadConf.Start();

            // Cache update thread after timer
            _cacheUpdateThreadTime = new Thread(UpdateCacheTime, VideoOS.Central.Util.ThreadConstants.DefaultThreadStackSize);
            _cacheUpdateThreadTime.Name = string.Format(CultureInfo.InvariantCulture, "UpdateCacheTime_{0}", _configHost.Address);
            _cacheUpdateThreadTime.IsBackground = true;
            _cacheUpdateThreadTime.Start();
        }

        /// <summary>
        /// Shutdown order matters: the flag is set first so the loops can end, then each thread is
        /// joined, and only then is the client closed, so no cache work is still running when the
        /// connection goes.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public override void Close()
        {
            _exit = true;
            if (_cacheUpdateThreadConf != null && _cacheUpdateThreadConf.IsAlive)
            {
                // Blocks until the loop sees _exit; the configuration loop checks it every 50 ms
                // and the timer loop every second.
                _cacheUpdateThreadConf.Join();
                _cacheUpdateThreadConf = null;
            }

            if (_cacheUpdateThreadTime != null && _cacheUpdateThreadTime.IsAlive)
            {
                _cacheUpdateThreadTime.Join();
                _cacheUpdateThreadTime = null;
            }

            // Only clients in the Created or Opened state are closed; any exception from closing
            // is swallowed so shutdown always completes.
            if (_securityClient != null)
                if (_securityClient.State == CommunicationState.Opened || _securityClient.State == CommunicationState.Created)
                    try
                    {
                        _securityClient.Close();
                    }
                    catch (Exception ) {}
        }

        /// <summary>
        /// Returns every user who is a member, directly or through nested Windows groups, of any
        /// role, with one entry per SID.
        /// </summary>
        public override System.Collections.ObjectModel.ReadOnlyCollection<UserId> GetAllUsers()
        {
            List<VideoOS.Management.Common.Identity> usersPermittedInMS = new List<Management.Common.Identity>();

            // Reconnects before the first query; an exception from connecting is not caught here
            // and reaches the caller.
            if (_securityClient == null || _securityClient.State != CommunicationState.Opened)
                InitializeSecurityClient();

            var roleIds = GetRoleIds();
            foreach (var roleId in roleIds)
            {
                usersPermittedInMS.AddRange(GetUsersFromRole(roleId));
            }

            // The first identity seen for a SID wins; later copies from other roles are dropped,
            // along with their role membership.
            var removedDuplicatesDictionary = new Dictionary<string, UserId>();
            foreach (var identity in usersPermittedInMS)
            {
                if (!removedDuplicatesDictionary.ContainsKey(identity.Sid))
                {
                    UserIdType type = ParseIdentityType(identity.Type);
                    // The user name is built as domain, a slash, then the account name.
                    UserId userId = new UserId(identity.Domain + "/" + identity.AccountName, identity.Sid, "", identity.Deleted, identity.Description, identity.DisplayName, identity.DistinguishedName, identity.MemberOf, identity.Members, type, Guid.Empty);
                    removedDuplicatesDictionary.Add(userId.Sid, userId);
                }
            }
            return new List<UserId>(removedDuplicatesDictionary.Values).AsReadOnly();
        }

        /// <summary>
        /// Unlike GetAllUsers, identities found in several permitted roles are merged so the single
        /// result for a SID lists the union of their MemberOf entries.
        /// </summary>
        public override System.Collections.ObjectModel.ReadOnlyCollection<UserId> GetUsersPermittedByObject(string objectId)
        {
            Dictionary<string, VideoOS.Management.Common.Identity> realUsersPermitted = new Dictionary<string, Management.Common.Identity>();

            if (_securityClient == null || _securityClient.State != CommunicationState.Opened)
                InitializeSecurityClient();

            List<string> permittedRoles = GetPermittedRoleIds(objectId);
            // This branch is also taken when roles exist but none passed the object and global
            // alarm checks, since both cases give an empty list.
            if (permittedRoles.Count == 0)
            {
                // If there are no roles with rights specifically for the object no check is supposed to be done
                // All users are then permitted
                RoleInfo[] allRoles = _securityClient.QueryRoles();
                foreach (var role in allRoles)
                {
                    permittedRoles.Add(role.Id);
                }
            }

            foreach (var roleId in permittedRoles)
            {
                List<VideoOS.Management.Common.Identity> users = GetUsersFromRole(roleId);

                foreach (var identity in users)
                {
                    VideoOS.Management.Common.Identity previousIdentity;
                    // Example: a SID found with MemberOf {R1} in one role and {R2} in another ends
                    // up with MemberOf {R1, R2}.
                    if (realUsersPermitted.TryGetValue(identity.Sid, out previousIdentity))
                    {
                        HashSet<string> memberOf = new HashSet<string>(previousIdentity.MemberOf);
                        memberOf.UnionWith(identity.MemberOf);
                        previousIdentity.MemberOf = memberOf.ToArray();
                    }
                    else
                    {
                        realUsersPermitted.Add(identity.Sid, identity);
                    }
                }
            }

            // Each merged identity becomes one UserId built the same way as in GetAllUsers.
            return realUsersPermitted.Values.Select(identity =>
            {
                UserIdType type = ParseIdentityType(identity.Type);
                UserId userId = new UserId(identity.Domain + "/" + identity.AccountName, identity.Sid, "", identity.Deleted, identity.Description, identity.DisplayName, identity.DistinguishedName, identity.MemberOf, identity.Members, type, Guid.Empty);
                return userId;
            }).ToList().AsReadOnly();
        }

        /// <summary>
        /// Returns only the users permitted on every listed object. Example: object A permits SIDs
        /// {s1, s2} and object B permits {s2, s3}, so only s2 is returned. An empty list gives an
        /// empty result.
        /// </summary>
        public override System.Collections.ObjectModel.ReadOnlyCollection<UserId> GetUsersPermittedByObjectList(string[] objectIdList)
        {
            var objectIdToUserIds = new Dictionary<string, List<UserId>>();
            var sidToUserIds = new Dictionary<string, UserId>();

            // Repeated object ids are resolved once, so each distinct object costs one
            // GetUsersPermittedByObject call.
            foreach (var objectId in objectIdList)
            {
                if (!objectIdToUserIds.ContainsKey(objectId))
                {
                    objectIdToUserIds[objectId] = new List<UserId>(GetUsersPermittedByObject(objectId));
                }
            }

            var sidHashSetList = new List<HashSet<string>>();
            foreach (var userIds in objectIdToUserIds.Values)
            {
                var sidHashSet = new HashSet<string>();
                foreach (var userId in userIds)
                {
                    // If a SID appears for several objects, the UserId from the last object
                    // processed is the one returned.
                    sidToUserIds[userId.Sid] = userId;
                    sidHashSet.Add(userId.Sid);
                }
                sidHashSetList.Add(sidHashSet);
            }

            HashSet<string> intersectionHashSet = null;
            if (sidHashSetList.Count > 0)
            {
                // The first set is reused as the accumulator, so intersecting it with itself on
                // the first pass leaves it unchanged.
                intersectionHashSet = sidHashSetList[0];
                foreach (var sidHashSet in sidHashSetList)
                {
                    intersectionHashSet.IntersectWith(sidHashSet);
                }
            }

            List<UserId> users = new List<UserId>();
            if (intersectionHashSet != null)
            {
                foreach (var sid in intersectionHashSet)
                {
                    UserId userId = null;
                    if (sidToUserIds.TryGetValue(sid, out userId))
                    {
                        users.Add(userId);
                    }
                }
            }

            return users.AsReadOnly();
        }

        /// <summary>
        /// Picks the security action used to test a role against the object: TRIGGER_EVENT for a
        /// USER_DEFINED_EVENT object class, GENERIC_READ for any other class, DEVICEVISIBLE when
        /// the service answers with a fault, and null for any other error.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private string GetSecurityActionId(string objectId)
        {
            //objectId fqid -> deviceId or userdefinedEventID ie. objectid is USER_DEFINED_EVENT then security action is Trigger_event else generic_read
            string securityActionId = "";
            string kind = "";
            try
            {
                // The string comparison is exact and case-sensitive.
                kind = _securityClient.QueryObjectClass(objectId);
                if (kind.Equals("USER_DEFINED_EVENT")) 
                {
                    securityActionId = "TRIGGER_EVENT";
                }
                else 
                {
                    securityActionId = "GENERIC_READ";
                }
            } 
            catch (FaultException) 
            {
                securityActionId = "DEVICEVISIBLE"; // not the purest either, but better than to more or less arbitrary select one to use first in list
            }
            catch (Exception ex)
            {
                Log.Debug("GetSecurityActionId", string.Format(CultureInfo.InvariantCulture, "Error querying object class: Error: {0}", ex.Message));
                return null;
            }

            return securityActionId;
        }


        /// <summary>
        /// Lists the ids of all roles, trying the query up to _maxTryCount times and reconnecting
        /// between tries; any final failure is logged and wrapped in an AlarmServiceFaultException.
        /// </summary>
        private List<string> GetRoleIds()
        {
            try
            {
                int tryCounter = _maxTryCount;

                List<string> permittedRoles = new List<string>();
                RoleInfo[] roleInfoList = null;

                // With _maxTryCount at 3, the counter is checked as 3, 2 and 1, so there are three
                // attempts and two reconnects; the third failure sees the counter at 0 and
                // rethrows.
                while (tryCounter-- > 0)
                {
                    try
                    {
                        roleInfoList = _securityClient.QueryRoles();

                        foreach (var roleInfo in roleInfoList)
                        {
                            permittedRoles.Add(roleInfo.Id);
                        }
                        break;
                    }
                    catch (Exception)
                    {
                        // The list is not cleared between attempts, so ids added before a failure
                        // stay in it.
                        if (tryCounter == 0)
                        {
                            throw;
                        }
                        InitializeSecurityClient();
                    }
                }

                return permittedRoles;
            }
            catch (Exception ex)
            {
                Log.Debug("GetPermittedRoleIds", string.Format(CultureInfo.InvariantCulture, "Error getting permitted roles: Error: {0}", ex.Message));
                throw new AlarmServiceFaultException(ex.Message, AlarmFaultType.Unknown, ex);
            }
        }

        /// <summary>
        /// Keeps a role only when it has members, its first member may act on the object, and that
        /// member also has global alarm read and write rights. Roles without members are always
        /// left out. Retries and error wrapping work as in GetRoleIds.
        /// </summary>
        private List<string> GetPermittedRoleIds(string objectId)
        {
            try
            {
                int tryCounter = _maxTryCount;

                List<string> permittedRoles = new List<string>();
                RoleInfo[] roleInfoList = null;

                while (tryCounter-- > 0)
                {
                    try
                    {
                        roleInfoList = _securityClient.QueryRoles();

                        // Worked out once per attempt and shared by every role checked below.
                        string securityActionId = GetSecurityActionId(objectId);
       
                        foreach (var roleInfo in roleInfoList)
                        {
                            //single queryroleMembers by role id
                            Identity[] identities = _securityClient.QueryRoleMembers(roleInfo.Id);

                            // Each role costs its own QueryRoleMembers call here, on top of the
                            // permission and authorization checks.
                            if (identities != null && identities.Length > 0)
                            {
                                //VMO has no way to check if all users in a role is allowed (add management server are allowed), this check should really only be performend for cameras (and similar pure video devices)
                                //VMO takes only one identity so only check the first (there is always someone in a default role)
                                bool[] permitted_for_cameras = {true};

                                FQID fqid = TypeConverter.GetFQID(objectId);
                                // Access control objects skip the per-object check and stay
                                // permitted, as does any object id that does not convert to an
                                // FQID.
                                if (fqid == null || !EventServerTypes.IsAccessControlType(fqid.Kind)) // test for door
                                {
                                    try
                                    {
                                        // Only the first result is read, because exactly one
                                        // object id is passed. A VMO60012 fault leaves the default
                                        // of permitted in place.
                                        permitted_for_cameras = _securityClient.IsPermittedByObjectList(identities[0].Sid, securityActionId, new string[] { objectId });
                                    }
                                    catch (FaultException<VMOExceptionDetail> ex) when (ex.Message.StartsWith("VMO60012:", StringComparison.OrdinalIgnoreCase))
                                    {   //  VMO60012: Requested object does not support selected security action
                                    }
                                }

                                // The member's type decides which global check is used: BasicUser
                                // when IsBasicUser says so, otherwise WindowsUser.
                                if (permitted_for_cameras[0])
                                {
                                    // Check the admin role and roles with global administration for Alarm Read and Alarm Write
                                    // Verify that the identity in this role can also read/write alarms in general, a user can only loop up an alarm in alarmmanager with READ rights, and write update is done with this
                                    if (CheckGlobalAuthorization(new UserId[]
                                        {
                                            new UserId() { Sid = identities[0].Sid, Type = (IsBasicUser(identities[0].Sid, roleInfoList)) ? UserIdType.BasicUser : UserIdType.WindowsUser }
                                        }
                                        ))
                                    {
                                        permittedRoles.Add(roleInfo.Id);
                                    }
                                    else
                                    {
                                        // no global access
                                        // leave out the role because it is not relevant, it is only a role with correct rights on a camera, but no relevant alarm rights
                                    }
                                }
                                else
                                {
                                    // not the same right for the camera
                                    // leave out the role because it is not relevant
                                }
                            }
                        }

                        // Reached only when every role was checked without an exception, which
                        // ends the retry loop.
                        break;
                    }
                    catch (Exception)
                    {
                        if (tryCounter == 0)
                        {
                            throw;
                        }
                        InitializeSecurityClient();
                    }
                }

                return permittedRoles;
            }
            catch (Exception ex)
            {
                Log.Debug("GetPermittedRoleIds", string.Format(CultureInfo.InvariantCulture, "Error getting permitted roles: Error: {0}", ex.Message));
                throw new AlarmServiceFaultException(ex.Message, AlarmFaultType.Unknown, ex);
            }
        }

        /// <summary>
        /// A SID that parses as a Guid counts as a basic user unless it equals one of the role ids,
        /// compared without regard to case.
        /// </summary>
        private static bool IsBasicUser(string sid, IEnumerable<RoleInfo> roleInfoList)
        {
            Guid guid;
            if (Guid.TryParse(sid, out guid))
            {
                return roleInfoList.All(r => !string.Equals(r.Id, sid, StringComparison.OrdinalIgnoreCase));
            }
            else
            {
                // Any other SID must start with S and be a valid Windows SID; SecurityIdentifier
                // throws on a malformed string.
                if (!sid.StartsWith("S", StringComparison.OrdinalIgnoreCase)) return false;
                SecurityIdentifier si = new SecurityIdentifier(sid);
                byte[] buffer = new byte[si.BinaryLength];
                si.GetBinaryForm(buffer, 0);
                // The decoded identifier authority and first sub-authority are compared against
                // fixed values; only that pair counts as a basic user.
                uint[] subAuth = IdentityAccessor.DecodeSid(buffer, out var subCount, out var auth);
                return auth == 9 && subAuth[0] == 2374562217;
            }
        }

        /// <summary>
        /// Returns true only when both the read and the write check pass. Only
        /// AlarmServiceFaultException is turned into false; any other exception from the checks
        /// propagates.
        /// </summary>
        private static bool CheckGlobalAuthorization(UserId[] userIds)
        {
            try
            {
                AlarmSecurityHandler.CheckReadAccess(userIds);
                AlarmSecurityHandler.CheckWriteAccess(userIds);
                return true;
            }
            catch (AlarmServiceFaultException)
            {
                return false;
            }

        }

        /// <summary>
        /// Runs on its own thread until _exit is set. If no packet handler exists for the host
        /// type, the thread ends at once and configuration changes never clear the cache.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void UpdateCacheConfiguration()
        {
            try
            {
                IPacketHandler packetHandler = _server.getPacketHandler(_configHost.Type);
                if (packetHandler != null)
                {
                    XQueue queue = packetHandler.Queue;
                    Guid hostGuid = _configHost.GuidHost;

                    // Subscribes only to configuration-loaded messages; the recipient id is
                    // released in the finally block even if the loop throws.
                    int queueGuid = queue.RegisterRecipient(new List<MessageType> { MessageType.InConfigLoaded });
                    try
                    {
                        while (!_exit)
                        {
                            try
                            {
                                // The queue is polled rather than waited on, with a 50 ms sleep
                                // after every pass.
                                if (queue.Count(queueGuid) > 0)
                                {
                                    Msg message = queue.Dequeue(queueGuid);
                                    if (message != null)
                                    {
                                        // Messages for other hosts are taken off the queue but
                                        // ignored.
                                        if (message.ServerId.Equals(hostGuid))
                                        {
                                            switch (message.MessageId)
                                            {
                                                case MessageType.InConfigLoaded:
                                                    {
                                                        Log.Debug("UpdateCacheConfiguration", "Configuration changed - security cache cleared");
                                                        lock (_securityCacheLock)
                                                        {
                                                            _securityCache.Clear();
                                                        }
                                                    }
                                                    break;
                                            }
                                        }
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                Log.Debug("UpdateCacheConfiguration", string.Format(CultureInfo.InvariantCulture, "Error in configuration changed main loop with message: {0}", ex.Message));
                            }
                            // Also runs after an error in one pass, so a repeated failure is
                            // logged at most about 20 times a second instead of spinning.
                            Thread.Sleep(50);
                        }
                    }
                    finally
                    {
                        // Without this, the queue would go on holding messages for a recipient
                        // that no longer reads them.
                        queue.UnregisterRecipient(queueGuid);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error("UpdateCacheConfiguration", string.Format(CultureInfo.InvariantCulture, "Error in configuration changed main loop with message: {0}", ex.Message), ex);
            }
        }

        /// <summary>
        /// Clears the cache every 180 seconds until _exit is set.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void UpdateCacheTime()
        {
            try
            {
                while (!_exit)
                {
                    //
                    // Wait for some time - every 3 minute the cache is cleared
                    //
                    for (int i = 0; (i < 180 && !_exit); i++)
                    {
                        // Sleeping in one-second steps lets Close's Join return within about a
                        // second instead of waiting for the full three minutes.
                        Thread.Sleep(1000);
                    }

                    // Skips the final clear when the wait ended because of shutdown.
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
                Log.Error("UpdateCacheConfiguration", string.Format(CultureInfo.InvariantCulture, "Error in configuration changed main loop with message: {0}", ex.Message), ex);
            }
        }

        /// <summary>
        /// Returns the users of one role, expanded through nested groups, from the cache when
        /// present, otherwise from the service and then cached. A hit returns the cached list
        /// itself.
        /// </summary>
        private List<Identity> GetUsersFromRole(string roleId)
        {
            lock (_securityCacheLock)
            {
                // The lock is held only for cache access; the slow service queries below run
                // without it.
                if (_securityCache.Contains(roleId))
                {
                    Log.Debug("GetUsersFromRole", string.Format(CultureInfo.InvariantCulture, "Cache hit for role with id='{0}'", roleId));
                    return _securityCache[roleId].Identities;
                }
            }

            // The handled set is shared by the whole expansion, so a group reached twice, or a
            // cycle of groups, is expanded only once.
            List<Identity> users = new List<Identity>();
            var handled = new HashSet<string>();
            var identities = QueryRoleMemebers(roleId);
            if (identities == null)
            {
                Log.Debug(this, string.Format(CultureInfo.InvariantCulture, "A null identity was returned when querying the following role: {0}", roleId));
                // A null member list gives an empty result that is not cached, so the role is
                // queried again on the next call.
                return users;
            }

            foreach (var identity in identities)
            {
                GetUsersFromIdentity(handled, users, identity);
            }

            lock (_securityCacheLock)
            {
                // Another thread may have filled this role while the lock was released; its entry
                // is kept and this thread's list is returned without being cached.
                if (!_securityCache.Contains(roleId))
                {
                    _securityCache.AddIdentities(roleId, users);
                }
            }

            return users;
        }

        /// <summary>
        /// Gives every identity with no MemberOf entries the queried role as its only membership,
        /// so merged results always name at least one role.
        /// </summary>
        private Identity[] QueryRoleMemebers(string roleId)
        {
            Identity[] identities = _securityClient.QueryRoleMembers(roleId);
            if (identities == null)
            {
                return null;
            }

            foreach (var identity in identities)
            {
                if (identity == null)
                {
                    continue;
                }

                // Null entries are skipped here and also ignored later by GetUsersFromIdentity.
                if (identity.MemberOf == null || identity.MemberOf.Length == 0)
                {
                    identity.MemberOf = new string[] { roleId };
                }
            }

            return identities;
        }

        /// <summary>
        /// Adds user identities to the list and recursively expands Windows groups. Each SID is
        /// visited at most once per call tree. Identity types other than users and Windows groups
        /// add nothing.
        /// </summary>
        private void GetUsersFromIdentity(HashSet<string> handledIdentities, List<Identity> users, Identity identity)
        {
            if (identity == null || handledIdentities.Contains(identity.Sid))
            {
                return;
            }

            handledIdentities.Add(identity.Sid);
            // Maximum number of member SIDs sent in one ReadIdentities request.
            int queryCountLimit = 100;

            if (identity.Type == IdentityType.WindowsUser || identity.Type == IdentityType.BasicUser)
            {
                // This is a "real" user - we do not want users ending in '$' because they are linked to machines
                if (!identity.AccountName.TrimEnd().EndsWith("$", StringComparison.OrdinalIgnoreCase))
                    users.Add(identity);
            }
            else if (identity.Type == IdentityType.WindowsGroup)
            {
                // Reads the group itself to get its member SIDs; only the first identity returned
                // is used.
                var groups = _securityClient.ReadIdentities(SearchFactor.IdentityType, new string[] { identity.Sid }, QueryMembership.All);
                if (groups == null)
                {
                    Log.Debug(this, string.Format(CultureInfo.InvariantCulture, "A null identity group list was returned when querying with the following sid: {0}", identity.Sid));
                    return;
                }
                if (groups.Length > 0 && groups[0].Members != null && groups[0].Members.Length > 0)
                {
                    int from = 0;
                    int to = queryCountLimit;
                    // Example: 250 members are read in pages 0 to 100, 100 to 200 and 200 to 250,
                    // the last page being trimmed by the check below.
                    while (from < groups[0].Members.Length)
                    {
                        if (to > groups[0].Members.Length)
                        {
                            to = groups[0].Members.Length;
                        }

                        // The page holds to minus from SIDs, which is at most queryCountLimit.
                        string[] pagedSids = new string[to - from];
                        Array.Copy(groups[0].Members, from, pagedSids, 0, to - from);

                        Identity[] members = _securityClient.ReadIdentities(SearchFactor.IdentityType, pagedSids, QueryMembership.All);
                        if (members == null)
                        {
                            Log.Debug(this, string.Format(CultureInfo.InvariantCulture, "A null identity member list was returned when querying with the following sids: {0}", string.Join(",", pagedSids)));
                        }
                        else
                        {
                            foreach (var member in members)
                            {
                                GetUsersFromIdentity(handledIdentities, users, member);
                            }
                        }

                        from += queryCountLimit;
                        // A page that comes back null is logged and skipped, and the loop moves on
                        // to the next page.
                        to += queryCountLimit;
                    }
                }
            }
        }

        /// <summary>
        /// Creates and opens a new client. A CommunicationException aborts it and rethrows
        /// immediately without retrying. A timeout retries with a doubled timeout, and any other
        /// error retries with the same one. The third failure of either kind is rethrown.
        /// </summary>
        protected void InitializeSecurityClient()
        {
            int tryCounter = 0;
            // Example: attempts are made with 10000, then 20000, then 40000, after which a third
            // timeout is rethrown.
            int bindingTimeout = _bindingTimeout;
            while (tryCounter < _maxTryCount)
            {
                try
                {
                    _securityClient = SecurityServiceClientFactory.CreateSecurityServiceClient(_configHost.Address, _configHost.Port, _networkCredentials, bindingTimeout);
                    _securityClient.Open();
                    break;
                }
                catch (CommunicationException )
                {
                    // Aborting discards the channel without waiting; the field is then set to null
                    // so callers see no client.
                    _securityClient.Abort();
                    _securityClient = null;
                    throw;
                }
                // Timeout exceptions does not mean the client is invalid - retry with a longer timeout
                catch (TimeoutException ex)
                {
                    tryCounter++;
                    if (tryCounter == _maxTryCount)
                    {
                        throw;
                    }
                    else
                    {
                        bindingTimeout *= 2;
                        string errorMessage = ex.Message;
                        if (ex.InnerException != null)
                        {
                            errorMessage = ex.InnerException.Message;
                        }
                        Log.Debug("AlarmSecurityManager", string.Format(CultureInfo.InvariantCulture, "Error creating security client: Attempt #{0} with error: {1}", tryCounter, errorMessage));
                    }

                }
                catch (Exception ex)
                {
                    tryCounter++;
                    if (tryCounter == _maxTryCount)
                    {
                        throw;
                    }
                    else
                    {
                        string errorMessage = ex.Message;
                        if (ex.InnerException != null)
                        {
                            errorMessage = ex.InnerException.Message;
                        }
                        Log.Debug("AlarmSecurityManager", string.Format(CultureInfo.InvariantCulture, "Error creating security client: Attempt #{0} with error: {1}", tryCounter, errorMessage));
                    }
                }
            }
        }

        /// <summary>
        /// Maps each management identity type to the UserIdType of the same name.
        /// </summary>
        private static UserIdType ParseIdentityType(IdentityType identityType)
        {
            switch (identityType)
            {
                case IdentityType.InvalidIdentity:
                    return UserIdType.InvalidIdentity;
                case IdentityType.Role:
                    return UserIdType.Role;
                case IdentityType.UnknownIdentityType:
                    return UserIdType.UnknownIdentityType;
                case IdentityType.WindowsGroup:
                    return UserIdType.WindowsGroup;
                case IdentityType.WindowsUser:
                    return UserIdType.WindowsUser;
                case IdentityType.BasicUser:
                    return UserIdType.BasicUser;
            }
            // Any value not listed above is treated as unknown.
            return UserIdType.UnknownIdentityType;
        }
    }
}
