/*
 * Keeps a per-SID cache of Windows and Basic users, works out which enterprise slave role each one
 * belongs to, and pre-fetches their user records and item rights onto the servers behind those
 * slaves. AddUser and RemoveUser only mark entries under _lock, and a dispatcher thread started by
 * the first user does the periodic work. Every five minutes it regroups users by role into
 * RoleIDCheckPermission entries and syncs each role's slave list. Every second it queues
 * ServerCheckQueueItem work for any slave not checked in the last five minutes. EnqueueElement
 * hands those items to one worker thread per slave, which queries the slave, records its real
 * server ID, writes rights through the DB handlers and signals a config-loaded message. Deleted
 * users are purged thirty minutes after RemoveUser, the dispatcher ends itself once no users
 * remain, and Close stops the dispatcher before the workers so no new work is queued while they
 * are joined.
 */
using System;
using System.Collections.Generic;
using VideoOS.Event.Server.DB.CommonDbHandlers;
using VideoOS.Event.Server.DB.UserAndDeviceRightDbHandlers;
using VideoOS.Event.Server.UserValidation.Data;
using VideoOS.Event.Server.Utils.Loggers;
using VideoOS.Event.Server.Communication.Data;
using VideoOS.EventServer.Communication.Data;
using VideoOS.Central.Util;
using System.Threading;
using System.Globalization;
using System.Net;
using VideoOS.EventServer.Common.Infrastructure;

namespace VideoOS.Event.Server.Communication.Enterprise
{
    /// <summary>
    /// Both caches and every timestamp inside their entries are changed only under _lock; outside
    /// callers reach them only through AddUser, RemoveUser and Close.
    /// </summary>
    public class EnterpriseUserPermissionsCache
    {
        private const string NAME = "EnterpriseUserPermissionsCache";

        /// <summary>
        /// May be null, in which case SignalConfigLoaded sends nothing.
        /// </summary>
        private Server _server;
        /// <summary>
        /// Keyed by the user's SID. An entry stays after RemoveUser until its Deleted time is
        /// thirty minutes old, so a re-login in that window revives it.
        /// </summary>
        private Dictionary<string, UserIdCheckPermission> _userIDCheckPermissions; //sid - user account info
        /// <summary>
        /// Keyed by the slave role ID the dispatcher picked for at least one cached user. A role is
        /// dropped when RemoveObsoleteRoleUsers removes its last SID.
        /// </summary>
        private Dictionary<Guid, RoleIDCheckPermission> _roleIDCheckPermissions; //roleID - user sids with same role, pool of servers

        /// <summary>
        /// Null whenever no dispatcher is running. AddUser starts a new one only when it sees null,
        /// and the dispatcher sets it back to null itself when the user cache empties.
        /// </summary>
        private Thread _dispatcherThread;
        /// <summary>
        /// Volatile so the dispatcher's loop condition sees the flag CloseAllThreads sets from
        /// another thread. It is read only at the top of each iteration, so shutdown waits for the
        /// current pass and its one-second sleep.
        /// </summary>
        private volatile bool _closeDispatcherThread;
        /// <summary>
        /// Normally holds at most one worker per slave, since EnqueueElement only starts a thread
        /// when the inner map is empty; a worker whose ID is missing from its map stops at its next
        /// check.
        /// </summary>
        private Dictionary<Guid, Dictionary<int, Thread>> _workerThreads; // ServerId->ThreadId->Thread
        /// <summary>
        /// Lock order used throughout: _dispatcherThreadLoopLock before _lock, and _lock before
        /// _checkQueueLock before _workerThreadsLock. _lock guards both caches and every timestamp
        /// in their entries.
        /// </summary>
        private readonly object _lock = new object();
        private readonly object _dispatcherThreadLoopLock = new object();
        private readonly object _workerThreadsLock = new object();
        private readonly object _checkQueueLock = new object();

        private GetEnterpriseSlavesHandler _getEnterpriseSlavesHandler;
        private UserHandler _userHandler;
        private ItemHandler _itemHandler;

        private EnterpriseUtils _enterpriseUtils;

        /// <summary>
        /// One FIFO per slave server ID. Entries are created on first enqueue and never removed
        /// here, so a worker can always find its queue.
        /// </summary>
        private Dictionary<Guid, Queue<ServerCheckQueueItem>> _checkQueue; //serverID-queue
        /// <summary>
        /// Gate for the five-minute user pass. MinValue forces a pass on the next dispatcher
        /// iteration, which AddUser relies on.
        /// </summary>
        private DateTime _lastUserIdCheck;

        /// <summary>
        /// When a user's roles match several valid slaves, this role wins over any other; otherwise
        /// the first matching slave's role is used.
        /// </summary>
        readonly Guid ADMINISTRATOR_ROLE_ID = new Guid("1f30d14b-ba91-4e8a-8838-eda17931f8fc"); //because Administrators default role where users can be member of multiple
        
        /// <summary>
        /// Used twice: as the gap between whole user passes, and as the minimum age of a single
        /// user's LastChecked before that user is regrouped.
        /// </summary>
        private const int USER_ID_CHECK_INTERVAL = 5 * 60 * 1000; //5 min
        /// <summary>
        /// A worker with an empty queue exits once this long has passed since it last processed an
        /// item.
        /// </summary>
        private const int WORKER_THREAD_TIMEOUT = 10 * 60 * 1000; //10 min
        private const int SERVER_CHECK_INTERVAL = 5 * 60 * 1000; //5 min
        /// <summary>
        /// Grace period between RemoveUser and the dispatcher actually purging the entry and its
        /// role memberships.
        /// </summary>
        private const int USER_ID_DELETED_INTERVAL = 30 * 60 * 1000; //30 min
        /// <summary>
        /// Combined with SERVER_CHECK_INTERVAL to backdate a slave's LastChecked after a check that
        /// wrote nothing, so the slave is queued again after roughly this delay instead of the full
        /// interval.
        /// </summary>
        private const int RE_ENQUEUE_INTERVAL = 10 * 1000; // 10 sec

        /// <summary>
        /// Only builds empty caches and handlers; no thread runs until the first AddUser.
        /// </summary>
        public EnterpriseUserPermissionsCache(Server server)
        {
            _server = server;
            _userIDCheckPermissions = new Dictionary<string, UserIdCheckPermission>();
            _roleIDCheckPermissions = new Dictionary<Guid, RoleIDCheckPermission>();
            _getEnterpriseSlavesHandler = new GetEnterpriseSlavesHandler();
            _userHandler = new UserHandler();
            _itemHandler = new ItemHandler();

            _enterpriseUtils = new EnterpriseUtils();
            _workerThreads = new Dictionary<Guid, Dictionary<int, Thread>>();
            _checkQueue = new Dictionary<Guid, Queue<ServerCheckQueueItem>>();
            _lastUserIdCheck = DateTime.MinValue;
        }

        /// <summary>
        /// Called by a worker on each loop. Returns true when its serverID map is gone or no longer
        /// holds the calling thread's managed ID, which is what CloseAllThreads causes by clearing
        /// _workerThreads.
        /// </summary>
        private bool CheckWorkerThreadTermination(Guid serverID)
        {
            lock (_workerThreadsLock)
            {
                if (_workerThreads.TryGetValue(serverID, out Dictionary<int, Thread> dict))
                {
                    if (!dict.ContainsKey(Thread.CurrentThread.ManagedThreadId))
                        return true;
                }
                else
                    return true; //terminate worker thread - can happen when e.g. CloseAllThreads is invoked => not normal case but should not lead to deadlock
            }
            return false;
        }

        /// <summary>
        /// Gives a user who joins a role that already has members the same rights on every slave
        /// whose real server ID is known. It creates an empty-rights user record and copies rights
        /// from one existing member. Requires at least one SID in the role, which the dispatcher
        /// checks; otherwise reading userSIDs[0] throws. _lock is re-entered here because the
        /// dispatcher already holds it.
        /// </summary>
        private void CopyRoleUser(RoleIDCheckPermission roleIDCheckPermission, UserId userID)
        {
            lock (_lock)
            {
                // HashSet has no indexer, so the SIDs are copied to an array. HashSet does not
                // define which member ends up first, so any existing member can serve as the
                // source.
                string[] userSIDs = new string[roleIDCheckPermission.UserSIDs.Count];
                roleIDCheckPermission.UserSIDs.CopyTo(userSIDs);
                if (_userIDCheckPermissions.TryGetValue(userSIDs[0], out UserIdCheckPermission guidArray))
                {
                    //prefetch all user rights where role is added but if one role user is added
                    foreach (ServerCheckPermission serverPermission in roleIDCheckPermission.Servers.Values)
                    {
                        // Servers whose worker has not yet resolved a real ID are skipped; the
                        // worker writes every member of the role when it resolves that server.
                        if (!serverPermission.RealServerID.Equals(Guid.Empty))
                        {
                            Guid value = UserIdTypeConstants.ConvertToConstant(userID.Type);
                            // The user record is created with an empty rights document before
                            // rights are copied onto it from the existing member.
                            _userHandler.AddUser(userID.Guid, serverPermission.RealServerID, userID.Name, userID.DisplayName, userID.Sid, value, "<rights/>", DateTime.UtcNow);
                            _userHandler.CopyUserRights(guidArray.UserId.Guid, userID.Guid, serverPermission.RealServerID);
                        }
                    }
                    return;
                }
                // Reached when the first SID has no cache entry. Nothing is copied, and the caller
                // still adds the new SID to the role.
                Log.Debug(NAME, $"Unable to copy role user with sid: {userSIDs[0]}");
            }
        }

        /// <summary>
        /// Stops the dispatcher first so no new items or workers appear, then stops the workers.
        /// Both joins happen after the locks are released: the dispatcher takes
        /// _dispatcherThreadLoopLock and each worker's finally takes _workerThreadsLock, so joining
        /// while holding them would deadlock.
        /// </summary>
        private void CloseAllThreads()
        {
            Thread tempDispatcherThread = null;
            lock(_dispatcherThreadLoopLock)
            {
                if (_dispatcherThread != null && _dispatcherThread.IsAlive)
                {
                    _closeDispatcherThread = true;
                    tempDispatcherThread = _dispatcherThread;
                }
                // Cleared even when the thread had already ended, so a later AddUser can start a
                // fresh dispatcher.
                _dispatcherThread = null;
            }
            if(tempDispatcherThread != null)
                tempDispatcherThread.Join();

            List<Thread> tempWorkerThreads = new List<Thread>();
            lock (_workerThreadsLock)
            {
                foreach (Dictionary<int, Thread> dict in _workerThreads.Values)
                {
                    foreach (Thread th in dict.Values)
                    {
                        tempWorkerThreads.Add(th);
                    }
                }
                // Clearing makes CheckWorkerThreadTermination return true in every worker, so each
                // leaves within about 100 ms once its current item is done.
                _workerThreads.Clear();
            }
            foreach (Thread th in tempWorkerThreads)
            {
                th.Join();
            }
        }

        /// <summary>
        /// Body of the dispatcher thread; each iteration runs up to three steps and then sleeps one
        /// second. The user pass regroups due users by slave role, and the server pass queues due
        /// slaves for their workers. The purge drops users deleted long enough ago and ends the
        /// thread when none are left.
        /// </summary>
        private void DispatcherThreadLoop()
        {
            try
            {
                while (!_closeDispatcherThread)
                {
                    // Example: with _lastUserIdCheck at 12:00:00, the user pass next runs on the
                    // first iteration after 12:05:00; MinValue makes it run at once.
                    var temp = _lastUserIdCheck.AddMilliseconds(USER_ID_CHECK_INTERVAL);
                    if (temp.CompareTo(DateTime.UtcNow) < 0)
                    {
                        lock (_lock)
                        {
                            try
                            {
                                // One slave list is read per pass and used for every due user.
                                EnterpriseSlave[] slaves = _getEnterpriseSlavesHandler.GetEnterpriseSlaves(Guid.Empty);
                                foreach (UserIdCheckPermission userIDCheckPermission in _userIDCheckPermissions.Values)
                                {
                                    temp = userIDCheckPermission.LastChecked;
                                    temp = temp.AddMilliseconds(USER_ID_CHECK_INTERVAL);
                                    if (temp.CompareTo(DateTime.UtcNow) < 0)
                                    {
                                        // MemberOf entries that are not GUIDs are dropped so that
                                        // Guid.Parse on the next line cannot throw.
                                        List<string> tempRoleIDs = new List<string>(userIDCheckPermission.UserId.MemberOf).FindAll(x => Guid.TryParse(x, out Guid _)); //filter only valid guids
                                        List<Guid> roleIDs = new List<Guid>(tempRoleIDs.ConvertAll(x => Guid.Parse(x))); //to guid list
                                        Guid realSlaveRoleID = Guid.Empty;
                                        // Picks one role per user among valid slaves: the first
                                        // match is taken, and a later match replaces it only if it
                                        // is the administrator role. Example: slaves with roles A
                                        // then Admin yield Admin, Admin then A also yields Admin,
                                        // and A then B yields A.
                                        foreach (EnterpriseSlave slave in slaves)
                                        {
                                            if (slave.Valid && roleIDs.Contains(slave.RoleId))
                                            {
                                                if (!realSlaveRoleID.Equals(Guid.Empty))
                                                {
                                                    if (!slave.RoleId.Equals(ADMINISTRATOR_ROLE_ID))
                                                        continue;
                                                }
                                                realSlaveRoleID = slave.RoleId;
                                            }
                                        }
                                        // A user matching no valid slave skips the role update,
                                        // and the RemoveObsoleteRoleUsers call below with
                                        // Guid.Empty then drops them from every role.
                                        if (!realSlaveRoleID.Equals(Guid.Empty))
                                        {
                                            if (!_roleIDCheckPermissions.TryGetValue(realSlaveRoleID, out RoleIDCheckPermission roleIDCheckPermission))
                                            {
                                                roleIDCheckPermission = new RoleIDCheckPermission(realSlaveRoleID);
                                                _roleIDCheckPermissions.Add(realSlaveRoleID, roleIDCheckPermission);
                                            }
                                            // A user already in this role is left alone. A
                                            // newcomer to a role that has members first receives a
                                            // copy of an existing member's rights on the already
                                            // resolved servers.
                                            if (!roleIDCheckPermission.UserSIDs.Contains(userIDCheckPermission.UserId.Sid))
                                            {
                                                if (roleIDCheckPermission.UserSIDs.Count > 0)
                                                {
                                                    CopyRoleUser(roleIDCheckPermission, userIDCheckPermission.UserId);
                                                    roleIDCheckPermission.UserSIDs.Add(userIDCheckPermission.UserId.Sid);
                                                }
                                                else
                                                {
                                                    roleIDCheckPermission.UserSIDs.Add(userIDCheckPermission.UserId.Sid);
                                                }
                                            }
                                            // Starts as every server known for the role. Each
                                            // slave still reporting this role is taken out, so
                                            // what remains are servers no longer attached to it.
                                            HashSet<Guid> removeDeletedServers = new HashSet<Guid>(roleIDCheckPermission.Servers.Keys);
                                            foreach (EnterpriseSlave slave in slaves)
                                            {
                                                if (slave.RoleId.Equals(realSlaveRoleID))
                                                {
                                                    removeDeletedServers.Remove(slave.ServerId);
                                                    // Invalid slaves are kept out of the removal set but
                                                    // are neither added nor refreshed, so an existing
                                                    // entry keeps its older EnterpriseSlave.
                                                    if (slave.Valid)
                                                    {
                                                        if (!roleIDCheckPermission.Servers.TryGetValue(slave.ServerId, out ServerCheckPermission serverCheckPermission))
                                                        {
                                                            serverCheckPermission = new ServerCheckPermission();
                                                            serverCheckPermission.EnterpriseSlave = slave;
                                                            roleIDCheckPermission.Servers.Add(slave.ServerId, serverCheckPermission);
                                                        }
                                                        else
                                                        {
                                                            // Refreshed on every pass so later queue items carry
                                                            // the slave's current addresses and account.
                                                            serverCheckPermission.EnterpriseSlave = slave;
                                                        }
                                                    }
                                                }
                                            }
                                            // For each dropped server that had a real ID, the item
                                            // rights of every role member with a database ID are
                                            // removed there, and a config-loaded message is sent
                                            // per member.
                                            foreach (Guid serverID in removeDeletedServers) //user in role when cache and still client switches between slave A -> not in role slave B -> in role but with different settings slave A
                                            {
                                                if (roleIDCheckPermission.Servers.TryGetValue(serverID, out ServerCheckPermission serverCheckPermission))
                                                {
                                                    roleIDCheckPermission.Servers.Remove(serverID);
                                                    if (!serverCheckPermission.RealServerID.Equals(Guid.Empty)) //device rights is not empty => Item manager cache empty too
                                                    {
                                                        foreach (string sid in roleIDCheckPermission.UserSIDs)
                                                        {
                                                            if (_userIDCheckPermissions.TryGetValue(sid, out UserIdCheckPermission roleUser) && !roleUser.UserId.Guid.Equals(Guid.Empty))
                                                            {
                                                                _itemHandler.RemoveItemRights(serverCheckPermission.RealServerID, roleUser.UserId.Guid);
                                                                SignalConfigLoaded(serverCheckPermission.RealServerID);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        // Removes the user from any other role they were in,
                                        // deleting their user records on those roles' resolved
                                        // servers; with Guid.Empty it removes them from all roles.
                                        RemoveObsoleteRoleUsers(userIDCheckPermission.UserId, realSlaveRoleID);
                                        // Stamped even when the user matched no role, so the user
                                        // is not re-examined for another five minutes unless
                                        // AddUser revives a deleted entry.
                                        userIDCheckPermission.LastChecked = DateTime.UtcNow;
                                    }
                                }
                            }
                            catch (Exception e)
                            {
                                Log.Debug(NAME, $"Error updating roleIDCheckPermission list with message: {e.Message}", e);
                            }
                            // Set after the catch as well, so a failing pass is not retried before
                            // the next five-minute gate unless AddUser resets it.
                            _lastUserIdCheck = DateTime.UtcNow;
                        }
                    }
                    // Server pass: runs every iteration, independent of the user gate.
                    lock (_lock)
                    {
                        foreach (RoleIDCheckPermission roleIDCheckPermission in _roleIDCheckPermissions.Values)
                        {
                            foreach (ServerCheckPermission serverCheckPermission in roleIDCheckPermission.Servers.Values)
                            {
                                temp = serverCheckPermission.LastChecked;
                                temp = temp.AddMilliseconds(SERVER_CHECK_INTERVAL);
                                // A new server entry starts at MinValue and is queued on the first
                                // iteration after it appears. Stamping LastChecked before
                                // enqueueing keeps it from being queued again for five minutes.
                                if (temp.CompareTo(DateTime.UtcNow) < 0)
                                {
                                    serverCheckPermission.LastChecked = DateTime.UtcNow;
                                    ServerCheckQueueItem serverCheckQueueItem = new ServerCheckQueueItem();
                                    serverCheckQueueItem.EnterpriseSlave = serverCheckPermission.EnterpriseSlave;
                                    serverCheckQueueItem.RoleID = roleIDCheckPermission.RoleId;
                                    // The worker compares this copy with LastChecked to tell
                                    // whether the dispatcher has queued the server again before it
                                    // backdates the time.
                                    serverCheckQueueItem.CheckDateTime = serverCheckPermission.LastChecked; //this is duplicated info but necessary for worker thread to know if we can wait or not
                                    EnqueueElement(serverCheckQueueItem);
                                }
                            }
                        }
                    }

                    // Holding _dispatcherThreadLoopLock makes this empty-cache exit and AddUser's
                    // start check mutually exclusive. A user added at this moment either keeps
                    // this thread running or sees it null and starts a new one.
                    lock (_dispatcherThreadLoopLock)
                    {
                        lock (_lock)
                        {
                            //remove user only where user IsDeleted (Delete button clicked) and USER_ID_DELETED_INTERVAL has passed
                            List<string> keyList = new List<string>();
                            foreach (UserIdCheckPermission userIdCheckPermission in _userIDCheckPermissions.Values)
                            {
                                temp = userIdCheckPermission.Deleted;
                                // MaxValue means not deleted. It is tested first also because
                                // adding time to MaxValue would throw.
                                if (!temp.Equals(DateTime.MaxValue))
                                {
                                    temp = userIdCheckPermission.Deleted;
                                    temp = temp.AddMilliseconds(USER_ID_DELETED_INTERVAL);
                                    // Example: RemoveUser at 12:00:00 makes the entry eligible for
                                    // purging on the first iteration after 12:30:00.
                                    if (temp.CompareTo(DateTime.UtcNow) < 0)
                                    {
                                        keyList.Add(userIdCheckPermission.UserId.Sid);
                                    }
                                }
                            }
                            // Removal happens after the scan because a Dictionary cannot be
                            // changed while it is enumerated.
                            foreach (string userSid in keyList)
                            {
                                UserIdCheckPermission tempUser = _userIDCheckPermissions[userSid];
                                _userIDCheckPermissions.Remove(userSid);
                                // Purged users are dropped from all roles, which removes their
                                // user records on resolved servers.
                                RemoveObsoleteRoleUsers(tempUser.UserId, Guid.Empty);
                            }

                            // Returning here leaves the while loop and ends the thread. Workers
                            // are not stopped; they leave on their own idle timeout because
                            // nothing is queued any more.
                            if (_userIDCheckPermissions.Count == 0)
                            {
                                _dispatcherThread = null;                               
                                return; //thread is finished where user not anymore introduced
                            }
                        }
                    }
                    // The one-second sleep bounds how soon a new user's pass or a due server is
                    // picked up, and how long CloseAllThreads waits.
                    Thread.Sleep(1000); //check every 1s, the user may login !! - this may consume CPU if lots of users logging into Client
                }
            }
            catch (Exception exc)
            {
                // The inner exception's message is logged when present. Any exception reaching
                // here has already ended the dispatcher loop.
                string userMessage = exc.Message;
                if (exc.InnerException != null)
                    userMessage = exc.InnerException.Message;
                Log.Error(this, string.Format(CultureInfo.InvariantCulture, "Error in enterprise user permissions cache dispatcher loop with message: {0}", userMessage), exc);
            }
        }

        /// <summary>
        /// Queues a check for the item's slave and makes sure a worker for that slave exists. The
        /// worker is started before the item is queued, but it cannot dequeue until _checkQueueLock
        /// is released, so it finds the item on its first pass.
        /// </summary>
        private void EnqueueElement(ServerCheckQueueItem serverCheckQueueItem)
        {
            lock (_checkQueueLock)
            {
                Guid serverID = serverCheckQueueItem.EnterpriseSlave.ServerId;

                if (!_checkQueue.TryGetValue(serverID, out Queue<ServerCheckQueueItem> queue))
                {
                    queue = new Queue<ServerCheckQueueItem>();
                    _checkQueue.Add(serverID, queue);
                }

                lock (_workerThreadsLock)
                {
                    if (!_workerThreads.TryGetValue(serverID, out Dictionary<int, Thread> workerThreads))
                    {
                        workerThreads = new Dictionary<int, Thread>();
                        _workerThreads.Add(serverID, workerThreads);
                    }
                    // A worker is started only when none is registered for this server, so
                    // normally one worker serves each queue.
                    if (workerThreads.Count == 0)
                    {
                        Thread workerThread = new Thread(WorkerThreadLoop);
                        workerThread.Start(serverID);
                        // The managed thread ID keys the map entry, which is how the worker later
                        // recognizes and removes itself.
                        workerThread.Name = $"EnterpriseUserPermissionsCache_WorkerThread_{workerThread.ManagedThreadId}";
                        workerThreads.Add(workerThread.ManagedThreadId, workerThread);
                    }
                }

                queue.Enqueue(serverCheckQueueItem);
            }
        }

        /// <summary>
        /// Takes the user out of every role except ignoreRoleID. On each such role's servers with a
        /// resolved real ID, it deletes the user's record there and signals a config load, provided
        /// the user has a database ID. Roles left without members are removed afterwards, outside
        /// the enumeration. All callers hold _lock.
        /// </summary>
        private void RemoveObsoleteRoleUsers(UserId userID, Guid ignoreRoleID)
        {
            //remove user from role table where userID in role and it is not a member of current role
            List<Guid> removeList = new List<Guid>();
            foreach (RoleIDCheckPermission roleIDCheckPermission in _roleIDCheckPermissions.Values)
            {
                if (!roleIDCheckPermission.RoleId.Equals(ignoreRoleID) && roleIDCheckPermission.UserSIDs.Contains(userID.Sid))
                {
                    foreach (ServerCheckPermission serverCheckPermission in roleIDCheckPermission.Servers.Values)
                    {
                        if (!serverCheckPermission.RealServerID.Equals(Guid.Empty))
                        {
                            if (!userID.Guid.Equals(Guid.Empty))
                            {
                                _userHandler.RemoveUser(serverCheckPermission.RealServerID, userID.Guid);
                                SignalConfigLoaded(serverCheckPermission.RealServerID);
                            }
                        }
                    }
                    roleIDCheckPermission.UserSIDs.Remove(userID.Sid);
                    if (roleIDCheckPermission.UserSIDs.Count == 0)
                    {
                        removeList.Add(roleIDCheckPermission.RoleId);
                    }
                }
            }
            foreach (Guid roleID in removeList)
            {
                _roleIDCheckPermissions.Remove(roleID);
            }
        }

        /// <summary>
        /// Sends an InConfigLoaded message for serverID through the packet handler matching the
        /// config host's type, so connected components reload after rights changed. It does nothing
        /// when there is no server or no config host for that ID.
        /// </summary>
        private void SignalConfigLoaded(Guid serverID)
        {
            //notify that config is changed because maybe user rights is changed
            //in case we would no notify the Config changed then user can not see added device.... (error in Configuration Monitor view - nobody listens for the Envelope KeyID)
            var slave = ServerConfigManager.Instance.GetConfigHost(serverID);
            if(_server != null && slave != null)
            {
                IPacketHandler handler = _server.getPacketHandler(slave.Type);
                handler.Queue.Enqueue(null, serverID, slave.Address, MessageType.InConfigLoaded, null, null); //notify Config Loaded about new slave
            }
        }

        /// <summary>
        /// Body of one worker thread, bound to a single slave server ID. It takes items off that
        /// slave's queue, queries the slave, and writes rights for every cached member of the
        /// item's role. When nothing was written, it backdates the slave's check time. It exits
        /// after ten idle minutes or once CloseAllThreads has removed it, and the finally
        /// unregisters it from _workerThreads.
        /// </summary>
        private void WorkerThreadLoop(object objServerID)
        {
            try
            {
                Guid serverID = (Guid)objServerID;
                ServerCheckQueueItem serverCheckQueueItem = null;
                // Starts at thread start, so a worker that never gets an item still waits the full
                // ten minutes before leaving.
                DateTime lastCheck = DateTime.UtcNow;
                try
                {
                    while (true) //terminate only after timeout
                    {
                        serverCheckQueueItem = null;

                        lock (_checkQueueLock)
                        {
                            if (_checkQueue.TryGetValue(serverID, out Queue<ServerCheckQueueItem> queue) && queue.Count > 0)
                            {
                                serverCheckQueueItem = queue.Dequeue();
                            }
                        }

                        // The network call below runs without holding any lock; _lock is taken
                        // only to read and update the caches.
                        if (serverCheckQueueItem != null) //lock free from now
                        {
                            //if not exception is called then user may be in role but not valid anymore => user not found => remove roleID from internal list
                            bool timeIsOut = true;
                            // timeIsOut stays true unless at least one cached role member was
                            // written for this slave, which includes the cases where the call
                            // throws or the slave is unknown. The same account is registered for
                            // each address, using Basic for BasicUser accounts and Negotiate for
                            // all others.
                            CredentialCache credCache = new CredentialCache();
                            foreach (Uri address in serverCheckQueueItem.EnterpriseSlave.Addresses)
                            {
                                NetworkCredential cred = new NetworkCredential(serverCheckQueueItem.EnterpriseSlave.UserId.AccountName, serverCheckQueueItem.EnterpriseSlave.UserId.Password);
                                credCache.Add(address, (serverCheckQueueItem.EnterpriseSlave.UserId.Type == UserIdType.BasicUser) ? "Basic" : "Negotiate", cred);
                            }
                            try
                            {
                                // Only the first address is queried, and only the first returned
                                // engine is used.
                                SystemInfoEngine[] systemInfoEngines = _enterpriseUtils.GetAllSystemInfo(serverCheckQueueItem.EnterpriseSlave.Addresses[0], credCache);
                                if (systemInfoEngines != null && systemInfoEngines.Length > 0)
                                {
                                    // Engines whose ID has no config host are skipped entirely, so
                                    // nothing is written and timeIsOut stays true.
                                    if (ServerConfigManager.Instance.GetConfigHost(systemInfoEngines[0].ID) != null)
                                    {
                                        SystemInfoEngine systemInfoEngine = systemInfoEngines[0];
                                        lock (_lock)
                                        {
                                            // The dispatcher may have dropped the role while the
                                            // call was running, so it is looked up again under
                                            // _lock.
                                            if (_roleIDCheckPermissions.TryGetValue(serverCheckQueueItem.RoleID, out RoleIDCheckPermission roleIDCheckPermission))
                                            {
                                                if (_roleIDCheckPermissions.TryGetValue(serverCheckQueueItem.RoleID, out roleIDCheckPermission) && roleIDCheckPermission.Servers.TryGetValue(serverID, out ServerCheckPermission serverCheckPermission))
                                                {
                                                    // Recording the real ID lets CopyRoleUser,
                                                    // RemoveObsoleteRoleUsers and the dispatcher's
                                                    // server removal act on this slave's server later.
                                                    serverCheckPermission.RealServerID = systemInfoEngines[0].ID;
                                                }
                                                //prefetch all user rights where role is valid and user is member
                                                foreach (string sid in roleIDCheckPermission.UserSIDs)
                                                {
                                                    // SIDs with no cache entry are skipped.
                                                    if (_userIDCheckPermissions.TryGetValue(sid, out UserIdCheckPermission userIdCheckPermission))
                                                    {
                                                        UserId userID = userIdCheckPermission.UserId;
                                                        Guid type = UserIdTypeConstants.ConvertToConstant(userID.Type);
                                                        // Every cached member gets a user record with an
                                                        // empty rights document on the real server, followed
                                                        // by item rights covering the engine's items.
                                                        _userHandler.AddUser(userID.Guid, systemInfoEngine.ID, userID.Name, userID.DisplayName, userID.Sid, type, "<rights/>", DateTime.UtcNow);
                                                        List<Guid> itemIds = new List<Guid>(systemInfoEngine.ItemIDs); // make a copy of the ItemId collection since we can now change ItemIds to other collections internally, but since we cache all of the class, it is OK to set it once
                                                        itemIds.Add(systemInfoEngine.ID); //for specific worker server config change in device ,but possibly other too
                                                        _itemHandler.AddItemRights(userID.Guid, systemInfoEngine.ID, itemIds);
                                                        timeIsOut = false;
                                                    }
                                                }
                                            }
                                        }
                                        // Sent whenever the engine is known, even if the role had
                                        // vanished and nothing was written.
                                        SignalConfigLoaded(systemInfoEngine.ID); //for Client and Worker Server component!
                                    }
                                }
                            }
                            catch (Exception exc)
                            {
                                // Errors here end only this item; they are logged at debug level
                                // and the loop continues.
                                string userMessage = exc.Message;
                                if (exc.InnerException != null)
                                    userMessage = exc.InnerException.Message;
                                Log.Debug(NAME, $"Error pre-fetching user rights on: {serverCheckQueueItem.EnterpriseSlave.Addresses[0].Host} for userID: {serverCheckQueueItem.EnterpriseSlave.UserId.Name}, with error: {userMessage}");
                            }

                            // Backdates only if LastChecked still equals the item's CheckDateTime,
                            // meaning the dispatcher has not queued this slave again since;
                            // otherwise a newer check is already pending.
                            if (timeIsOut)
                            {
                                lock (_lock)
                                {
                                    if (_roleIDCheckPermissions.TryGetValue(serverCheckQueueItem.RoleID, out RoleIDCheckPermission roleIDCheckPermission) && roleIDCheckPermission.Servers.TryGetValue(serverID, out ServerCheckPermission serverCheckPermission))
                                    {
                                        DateTime temp = serverCheckPermission.LastChecked; //save it
                                        if (temp.Equals(serverCheckQueueItem.CheckDateTime))
                                        {
                                            // Example: at 12:00:00, LastChecked becomes 11:55:10,
                                            // so the dispatcher's five-minute test passes again
                                            // after 12:00:10 and the slave is retried about ten
                                            // seconds later.
                                            serverCheckPermission.LastChecked = DateTime.UtcNow.Subtract(TimeSpan.FromMilliseconds(SERVER_CHECK_INTERVAL)).AddMilliseconds(RE_ENQUEUE_INTERVAL); //retry after 10s - 5 min = 4:50 min
                                        }
                                    }
                                }
                            }
                            // Only processed items move the idle clock.
                            lastCheck = DateTime.UtcNow;
                        }

                        lock (_checkQueueLock)
                        {
                            // Example: a last item at 12:00:00 and an empty queue let the worker
                            // leave on its first loop after 12:10:00. While the dispatcher keeps
                            // re-queueing this slave about every five minutes, that limit is not
                            // reached.
                            if (_checkQueue.TryGetValue(serverID, out Queue<ServerCheckQueueItem> queue) && queue.Count == 0)
                            {
                                DateTime temp = lastCheck.AddMilliseconds(WORKER_THREAD_TIMEOUT);
                                if (temp.CompareTo(DateTime.UtcNow) <= 0)
                                {
                                    return;
                                }
                            }
                        }
                        // Checked on every loop, even with items waiting, so CloseAllThreads does
                        // not wait for the queue to drain.
                        if (CheckWorkerThreadTermination(serverID))
                        {
                            return;
                        }
                        Thread.Sleep(100); //check quickly, because we not know when item is added, this thread blocks the SystemInfo Websrequest!!
                    }
                }
                finally
                {
                    // Unregisters this thread, and also the server's map when it was the last one,
                    // so EnqueueElement starts a fresh worker for the next item. After
                    // CloseAllThreads the map is already gone and nothing is removed.
                    lock (_workerThreadsLock)
                    {
                        if (_workerThreads.TryGetValue(serverID, out Dictionary<int, Thread> dict))
                        {
                            dict.Remove(Thread.CurrentThread.ManagedThreadId);
                            if (dict.Count == 0)
                            {
                                _workerThreads.Remove(serverID);
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                string userMessage = exc.Message;
                if (exc.InnerException != null)
                    userMessage = exc.InnerException.Message;
                Log.Error(this, string.Format(CultureInfo.InvariantCulture, "Error in enterprise user permissions cache worker loop with message: {0}", userMessage), exc);
            }
        }

        //user connects to system-> AddUser -> dispatcherThread-> query slaves -> pre-fetch any ValidUser's item manager cache -> dispatcherThread-> query slave info
        //Notes: ItemConfig items are not added to db in case of Administrator (can see all items)-> (it can make worker thread timeout if inside function => can be solved via deleting where servierid = x)
        //       Worker thread timeout? no heartbeat, worker thread timeout should pull info from all roles (test which item does not exist in Administrator role => remove)
        public void AddUser(UserId userId)
        {
            // Only Windows and Basic users with a SID are cached; other types and null SIDs are
            // ignored. Holding _dispatcherThreadLoopLock across the update and the start check
            // keeps this method in step with the dispatcher's empty-cache exit.
            if (userId.Type == UserIdType.WindowsUser || userId.Type == UserIdType.BasicUser)
            {
                if (userId.Sid != null)
                {
                    lock (_dispatcherThreadLoopLock)
                    {
                        int count = 0;
                        lock (_lock)
                        {
                            if (_userIDCheckPermissions.TryGetValue(userId.Sid, out UserIdCheckPermission guidArray))
                            {
                                // A re-login within the thirty-minute grace period cancels the
                                // deletion and resets LastChecked to MinValue, so the user is
                                // regrouped on the next pass.
                                if (!guidArray.Deleted.Equals(DateTime.MaxValue)) //user is deleted, but login again within USER_ID_DELETED_INTERVAL time
                                {
                                    guidArray.Deleted = DateTime.MaxValue;
                                    guidArray.LastChecked = DateTime.MinValue; //immediate check
                                }
                            }
                            else
                            {
                                // New users start with Deleted at MaxValue and LastChecked at its
                                // default MinValue, so the next user pass examines them.
                                guidArray = new UserIdCheckPermission(userId);
                                // A database ID is assigned when missing, because user records and
                                // item rights are written under userId.Guid.
                                if (userId.Guid.Equals(Guid.Empty)) 
                                {
                                    userId.Guid = Guid.NewGuid(); //is databaseID in collector cache, should not be empty
                                }
                                _userIDCheckPermissions.Add(userId.Sid, guidArray);
                            }
                            // Set for existing users as well, so any AddUser triggers a user pass
                            // on the next dispatcher iteration. An existing, not-deleted user
                            // checked recently is still skipped in that pass.
                            _lastUserIdCheck = DateTime.MinValue; //immediate check
                        }
                        //start dispatcher thread only if there is a user required cache
                        count = _userIDCheckPermissions.Count;
                        // A dispatcher is started only when the cache holds exactly one user and
                        // none is running, which is the case when the first user arrives in an
                        // empty cache.
                        if (count == 1 && _dispatcherThread == null)
                        {
                            _closeDispatcherThread = false;
                            _dispatcherThread = new Thread(DispatcherThreadLoop, ThreadConstants.DefaultThreadStackSize);
                            _dispatcherThread.Name = "EnterpriseUserPermissinsCache_DispatcherThread"; //can be helpful for debugging
                            _dispatcherThread.Start();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Stops all threads, then removes every cached user from all roles, which deletes their
        /// records on resolved servers, and empties the user cache. Threads are joined first so no
        /// worker writes rights for these users afterwards.
        /// </summary>
        public void Close()
        {
            CloseAllThreads();
            lock (_lock)
            {
                foreach (UserIdCheckPermission userIdCheckPermission in _userIDCheckPermissions.Values)
                {
                    RemoveObsoleteRoleUsers(userIdCheckPermission.UserId, Guid.Empty); //remove user from cache if it is unmodified otherwise this infomation is unavailable
                }
                _userIDCheckPermissions.Clear();
            }
        }

        /// <summary>
        /// Only stamps the deletion time; the dispatcher purges the entry thirty minutes later.
        /// Until then the user still counts as cached, is still regrouped and keeps the dispatcher
        /// alive. Unknown SIDs and other user types are ignored.
        /// </summary>
        public void RemoveUser(UserId userId)
        {
            if (userId.Type == UserIdType.WindowsUser || userId.Type == UserIdType.BasicUser)
            {
                if (userId.Sid != null)
                {
                    lock (_lock)
                    {
                        if (_userIDCheckPermissions.TryGetValue(userId.Sid, out UserIdCheckPermission userIdCheckPermission))
                        {
                            userIdCheckPermission.Deleted = DateTime.UtcNow; //remove user when USER_ID_DELETED_INTERVAL has passed
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Cache entry for one user SID. Deleted holds MaxValue while the user is active and the
    /// RemoveUser time otherwise; LastChecked drives the dispatcher's five-minute regrouping.
    /// </summary>
    public class UserIdCheckPermission
    {
        private DateTime _delete;
        private DateTime _lastChecked;
        private readonly UserId _userId;

        public UserIdCheckPermission(UserId userId)
        {
            _userId = userId;
            _delete = DateTime.MaxValue; //Do not delete
        }

        //all changable locks are locked by lock(_lock) outside 
        public virtual DateTime Deleted
        {
            get { return _delete; }
            set { _delete = value; }
        }
        public virtual DateTime LastChecked
        {
            get { return _lastChecked; }
            set { _lastChecked = value; }
        }
        public virtual UserId UserId
        {
            get { return _userId; }
        }
    }

    /// <summary>
    /// One slave role: the SIDs of the cached users assigned to it, and its slaves keyed by the
    /// slave's ServerId. That key is also the worker and queue key, not the real server ID.
    /// </summary>
    public class RoleIDCheckPermission
    {
        private readonly Guid _roleId;
        private readonly HashSet<string> _userSIDs;
        private readonly Dictionary<Guid, ServerCheckPermission> _servers;

        public RoleIDCheckPermission(Guid roleId)
        {
            _roleId = roleId;
            _userSIDs = new HashSet<string>();
            _servers = new Dictionary<Guid, ServerCheckPermission>();
        }

        public virtual Guid RoleId
        {
            get { return _roleId; }
        }
        public virtual HashSet<string> UserSIDs //sids - UserAccountInfo
        {
            get { return _userSIDs; }
        }
        public virtual Dictionary<Guid, ServerCheckPermission> Servers //slaveserver sync time
        {
            get { return _servers; }   
        }
    }

    /// <summary>
    /// Per-slave state within a role: the latest slave description, when the slave was last queued,
    /// and the server ID the worker obtained from it.
    /// </summary>
    public class ServerCheckPermission
    {
        private EnterpriseSlave _enterpriseSlave; //think roleID should not be added because roleID is covered in dictionary
        private DateTime _lastChecked;
        private Guid _realServerId;

        public ServerCheckPermission()
        {
            // MinValue makes the dispatcher queue a newly seen slave on its next server pass.
            _lastChecked = DateTime.MinValue; //last update time (this updated if configchanged for that slave)
            // Guid.Empty means not yet resolved; rights copying and removal skip such servers.
            _realServerId = Guid.Empty;
        }

        public virtual EnterpriseSlave EnterpriseSlave //DataCollector cache check this value if config is changed (unavaliable, addresses, username & pwd, enabled - flag)
        {
            get { return _enterpriseSlave; }
            set { _enterpriseSlave = value; }
        }
        public virtual DateTime LastChecked
        {
            get { return _lastChecked;  }
            set { _lastChecked = value; }
        }
        public virtual Guid RealServerID
        {
            get { return _realServerId; }
            set { _realServerId = value; }
        }
    }

    /// <summary>
    /// Snapshot passed from the dispatcher to a worker: the slave to query, the role whose members
    /// get rights, and the LastChecked value at queue time, which is used to detect a later
    /// requeue.
    /// </summary>
    public class ServerCheckQueueItem
    {
        private EnterpriseSlave _enterpriseSlave;
        private DateTime _checkDateTime;
        private Guid _roleID;

        public virtual EnterpriseSlave EnterpriseSlave
        {
            get { return _enterpriseSlave; }
            set { _enterpriseSlave = value; }
        }
        public virtual DateTime CheckDateTime
        {
            get { return _checkDateTime; }
            set { _checkDateTime = value; }
        }
        public virtual Guid RoleID {
            get { return _roleID; }
            set { _roleID = value; }
        }
    }
}
