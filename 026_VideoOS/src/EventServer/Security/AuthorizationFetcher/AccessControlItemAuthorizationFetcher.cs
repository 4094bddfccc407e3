/*
 * Keeps per-user access control permissions current for the users registered on one access control
 * server host. Each tracked user gets fetch tasks that ask the access control system for that
 * user's personalized configuration, wait for the answer to arrive through a status event, turn it
 * into user rights and signal the event server when those rights changed. Fetches are triggered by
 * AddUser, by a polling loop that re-fetches users whose NextUpdate has passed, and by
 * configuration or system change events. _activeTasks, guarded by _activeTasksLock, holds at most
 * two fetches per user Sid, with the running one at the head. Start must run before AddUser
 * accepts anyone, and Close cancels everything.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.EventServer.AccessControl.Common;
using VideoOS.EventServer.AccessControl.Domain;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Domain.AuditLog;
using VideoOS.EventServer.Common.Domain.Config;
using VideoOS.EventServer.Common.Domain.Items;
using VideoOS.EventServer.Common.Infrastructure;
using VideoOS.EventServer.Common.Infrastructure.Logging;
using VideoOS.EventServer.AccessControl.Plugin;
using VideoOS.Platform.AccessControl.Internal.AccessControlSystem;
using VideoOS.Common.UserAuthentication;
using VideoOS.Platform;
using VideoOS.Event.Server.DB.UserAndDeviceRightDbHandlers;
using static VideoOS.EventServer.Utils.TaskExtensions;

namespace VideoOS.EventServer.Security.AuthorizationFetcher
{
    using Log = VideoOS.EventServer.Common.Infrastructure.Logging.Log;
    public class AccessControlItemAuthorizationFetcher : IItemAuthorizationFetcher, IDisposable
    {
        private IPacketHandler _packetHandler;
        private ConfigHost _configHost;
        private readonly object _activeTasksLock = new object();
        /// <summary>
        /// Keyed by (host Guid, user name) and holding the in-flight personalized configuration
        /// request, so the status event handler can hand its result to the fetch waiting on it.
        /// Only one entry per key can exist, which makes a concurrent fetch for the same name fail
        /// at once.
        /// </summary>
        private ConcurrentDictionary<Tuple<Guid, string>, AccessControlItemAuthorizationFetcherData> _fetcherData;
        /// <summary>
        /// Tracked users keyed by Sid; their NextUpdate values drive the polling loop.
        /// </summary>
        private ConcurrentDictionary<string, ItemAuthorizationFetcherUserIdData> _userIds;
        /// <summary>
        /// Per Sid, the running fetch at the head and at most one follow-up behind it; read and
        /// written only under _activeTasksLock.
        /// </summary>
        private Dictionary<string, Queue<ItemAuthorizationFetcherActiveThreadsData>> _activeTasks;
        private IAccessControlSystem _accessControlSystem;
        /// <summary>
        /// 20*60*1000 = 1,200,000 ms, so a fetch waits up to 20 minutes for the personalized
        /// configuration reply before cancelling the request.
        /// </summary>
        private const int FETCH_TIMEOUT = 20*60*1000;
        private const int CHECK_PERSONALIZED_CONFIGURATION_LOOP_DELAY = 5000;
        /// <summary>
        /// After a failed fetch the user is due again in 30,000 ms (30 s); after a successful one,
        /// in FETCH_DELAY_BETWEEN_FORCE_UPDATE = 1,800,000 ms (30 minutes).
        /// </summary>
        private const int FETCH_DELAY_BETWEEN_RETRY_UPDATE = 30000;
        private const int FETCH_DELAY_BETWEEN_FORCE_UPDATE = 30 * 60 * 1000;
        private readonly AccessControlUserRightsUtils _userRightsUtils; 
        /// <summary>
        /// Cancels only the polling loop; each per-user fetch has its own source stored in
        /// _activeTasks.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;
        private bool _disposed;
        

        /// <summary>
        /// Only a host of type AccessControl is accepted; auditLogger and configFilterManager are
        /// passed on to ItemHandler without being checked here.
        /// </summary>
        public AccessControlItemAuthorizationFetcher(IPacketHandler packetHandler, ConfigHost configHost, IAuditLogger auditLogger, IConfigFilterManager configFilterManager)
        {
            if (configHost == null)
                throw new ArgumentNullException("configHost");
            if (configHost.Type != ConfigHost.ServerType.AccessControl)
                throw new ArgumentException("Wrong configHost.Type", "configHost");

            _packetHandler = packetHandler ?? throw new ArgumentNullException("packetHandler");
            _configHost = configHost;
            _fetcherData = new ConcurrentDictionary<Tuple<Guid, string>, AccessControlItemAuthorizationFetcherData>();
            _userIds = new ConcurrentDictionary<string, ItemAuthorizationFetcherUserIdData>();
            _activeTasks = new Dictionary<string, Queue<ItemAuthorizationFetcherActiveThreadsData>>();
            _userRightsUtils = new AccessControlUserRightsUtils(new ItemHandler(auditLogger, configFilterManager), new UserHandler());
        }

        /// <summary>
        /// Runs one pass of the polling loop and then re-arms itself through ContinueAfterDelay
        /// with the 5000 ms delay. Cancellation, raised by either ThrowIfCancellationRequested
        /// check, ends the chain silently.
        /// </summary>
        private void CheckObsoletePersonalizedConfiguration(CancellationToken cancellationToken)
        {
            try
            {
                cancellationToken.ThrowIfCancellationRequested();
                try
                {
                    // ToArray takes a snapshot so AddUser and RemoveUser can change the dictionary
                    // during the pass. StartNewFetchTask skips any Sid that already has a queue,
                    // so an overdue user whose fetch is still running is not started twice.
                    foreach (KeyValuePair<string, ItemAuthorizationFetcherUserIdData> item in _userIds.ToArray())
                    {
                        if (item.Value.NextUpdate < DateTime.UtcNow)
                        {
                            StartNewFetchTask(item.Value.User);
                        }
                    }
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    // A failing pass is logged and the loop still re-arms; only
                    // OutOfMemoryException escapes.
                    Log.Error(this, String.Format(CultureInfo.InvariantCulture, "Error in AccessControlItemAuthorizationFetcher main inner loop with message: {0}", ex.Message), ex);
                }
                cancellationToken.ThrowIfCancellationRequested();
                Task.Factory.StartNew(() => { }, cancellationToken).ContinueAfterDelay(CHECK_PERSONALIZED_CONFIGURATION_LOOP_DELAY,
                    x =>
                    {
                        CheckObsoletePersonalizedConfiguration(cancellationToken);
                    });
            }
            catch (OperationCanceledException)
            {
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(this, String.Format(CultureInfo.InvariantCulture, "Error in AccessControlItemAuthorizationFetcher main loop with message: {0}", ex.Message), ex);
            }
        }

        /// <summary>
        /// Body of one fetch task: it applies the fetched rights and signals when they changed.
        /// NextUpdate becomes now plus 30 minutes on success or when no manager came back, and now
        /// plus 30 s on failure. It stays untouched on cancellation. The finally block always
        /// dequeues the head of the user's queue, taking that head to be this task.
        /// </summary>
        private async Task FetchItemAuthorizationsForUser(SemaphoreSlim startEvent, IUser user, CancellationToken cancellationToken)
        {
            try
            {
                // StartNewFetchTask creates this semaphore at zero and releases it only after
                // registering the queue; StartOrAppendNewFetchTask creates it at one, so the wait
                // returns at once. Cancellation here skips the Dispose, but the finally block
                // still runs.
                await startEvent.WaitAsync(cancellationToken);
                startEvent.Dispose();
                try
                {
                    AccessControlSystemManager accessControlSystemManager = await FetchAccessControlSystemManagerForUserId(user, _accessControlSystem, cancellationToken);

                    if (accessControlSystemManager != null)
                    {
                        cancellationToken.ThrowIfCancellationRequested();
                        // A true result triggers SignalConfigurationUpdated; a false result sends
                        // nothing.
                        if (_userRightsUtils.UpdateAccessControlUserRights(_configHost.GuidHost, user, accessControlSystemManager))
                        {
                            SignalConfigurationUpdated(user);
                        }
                    }
                    ItemAuthorizationFetcherUserIdData itemAuthorizationFetcherUserIdData;
                    // The lookup fails when RemoveUser or Close dropped the user meanwhile, so no
                    // schedule is written for a user no longer tracked.
                    if (_userIds.TryGetValue(user.Sid, out itemAuthorizationFetcherUserIdData))
                        itemAuthorizationFetcherUserIdData.NextUpdate = DateTime.UtcNow + TimeSpan.FromMilliseconds(FETCH_DELAY_BETWEEN_FORCE_UPDATE);
                }
                catch (OperationCanceledException)
                {
                    // no error handling
                }
                catch (Exception ex)
                {
                    Log.Error(this, String.Format(CultureInfo.InvariantCulture, "Error fetching item authorization rights for user: '{0}' on access control system: {1} with message: {2}", user.Username, _configHost.GuidHost, ex.Message), ex);
                    ItemAuthorizationFetcherUserIdData itemAuthorizationFetcherUserIdData;
                    // Any failure, including the duplicate-fetch and timeout exceptions from
                    // FetchAccessControlSystemManagerForUserId, makes the user due again after 30
                    // s.
                    if (_userIds.TryGetValue(user.Sid, out itemAuthorizationFetcherUserIdData))
                        itemAuthorizationFetcherUserIdData.NextUpdate = DateTime.UtcNow + TimeSpan.FromMilliseconds(FETCH_DELAY_BETWEEN_RETRY_UPDATE);
                }
            }
            finally
            {
                // The task has finished...
                lock (_activeTasksLock)
                {
                    Queue<ItemAuthorizationFetcherActiveThreadsData> queue = new Queue<ItemAuthorizationFetcherActiveThreadsData>();
                    // If RemoveUser or Close already emptied the queue, Count is 0: nothing is
                    // dequeued, and the empty queue's key is removed here so a later
                    // StartNewFetchTask for this Sid can run.
                    if (_activeTasks.TryGetValue(user.Sid, out queue))
                    {
                        // Remove the old task from active task queue
                        if (queue.Count > 0)
                            queue.Dequeue();

                        // If there are no more active tasks for the user, remove the queue.
                        if (queue.Count == 0)
                            _activeTasks.Remove(user.Sid);
                    }
                }
            }
        }

        /// <summary>
        /// Waits for AccessControlSystem_FetchPersonalizedConfigurationStatusChanged to deliver the
        /// reply through the shared fetcherData. Returns a manager built from the serialized
        /// configuration, or null when the system refuses to start the fetch. Throws
        /// ItemAuthorizationFetcherException on a plugin error, an unknown outcome, a timeout, or a
        /// concurrent fetch for the same name.
        /// </summary>
        private async Task<AccessControlSystemManager> FetchAccessControlSystemManagerForUserId(IUser user, IAccessControlSystem accessControlSystem, CancellationToken cancellationToken)
        {
            var concurrentDictionaryKey = new Tuple<Guid, string>(_configHost.GuidHost, user.Username);

            SemaphoreSlim signal = new SemaphoreSlim(0, 1);
            AccessControlItemAuthorizationFetcherData fetcherData = new AccessControlItemAuthorizationFetcherData(_configHost.GuidHost, user.Username, signal);
            // TryAdd allows only one outstanding request per host and user name. A second caller
            // throws instead of waiting, and its own signal and data are discarded.
            if (_fetcherData.TryAdd(concurrentDictionaryKey, fetcherData))
            {
                try
                {
                    string personalizedConfigVersion = AccessControlManager.Instance.GetLastPersonalizedConfigVersion(accessControlSystem.GetAccessControlSystemManager().Id, user.Username);
                    if (accessControlSystem.StartFetchPersonalizedConfiguration(user.Username, user.Password, personalizedConfigVersion))
                    {
                        // Returns false when 1,200,000 ms pass without a Release; cancellation
                        // throws instead and skips the Dispose.
                        bool waitResult = await signal.WaitAsync(FETCH_TIMEOUT, cancellationToken);
                        signal.Dispose();
                        // The handler sets Finished before it calls Release, so a signalled wait
                        // sees Finished as true.
                        if (waitResult && fetcherData.Finished)
                        {
                            // When the event carried both a configuration and an error message,
                            // the configuration is used.
                            if (!string.IsNullOrEmpty(fetcherData.SerializedACConfiguration))
                                return new AccessControlSystemManager(_configHost.GuidHost, fetcherData.SerializedACConfiguration);

                            if (!string.IsNullOrWhiteSpace(fetcherData.ErrorMessage))
                                throw new ItemAuthorizationFetcherException(String.Format(CultureInfo.InvariantCulture, "plugin: {0}", fetcherData.ErrorMessage));

                            throw new ItemAuthorizationFetcherException("Unknown error");
                        }

                        // On timeout the pending request is cancelled on the access control
                        // system. The signal is already disposed, so a late result event makes
                        // Release throw ObjectDisposedException, which the handler swallows.
                        accessControlSystem.CancelFetchPersonalizedConfiguration(user.Username);
                        throw new ItemAuthorizationFetcherException("Timed out");
                    }
                    return null; // Should not happen unless AC manager crashed unexpected
                }
                finally
                {
                    // Removal in finally frees the key on every exit path, including cancellation,
                    // so the next fetch for this name can TryAdd.
                    _fetcherData.TryRemove(concurrentDictionaryKey, out fetcherData);
                }
            }
            else
            {
                throw new ItemAuthorizationFetcherException("Aborted fetch because another thread is working on the same system with same user name");
            }
        }
        
        /// <summary>
        /// Events carrying neither a configuration nor an error message are ignored. The first
        /// result for a pending (system id, user name) key is stored and releases the waiting
        /// fetch. Later results for the same request are only logged at debug level, and results
        /// for keys with no pending request are dropped. A match needs e.AccessControlSystemId to
        /// equal the host Guid that the waiting fetch used.
        /// </summary>
        private void AccessControlSystem_FetchPersonalizedConfigurationStatusChanged(object sender, FetchPersonalizedConfigurationStatusChangedEventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(e.SerializedACConfiguration)
                    || !string.IsNullOrWhiteSpace(e.ErrorMessage))
                {
                    AccessControlItemAuthorizationFetcherData fetcherData;
                    if (_fetcherData.TryGetValue(new Tuple<Guid, string>(e.AccessControlSystemId, e.UserName), out fetcherData))
                    {
                        if (!fetcherData.Finished)
                        {
                            fetcherData.SerializedACConfiguration = e.SerializedACConfiguration;
                            fetcherData.ErrorMessage = e.ErrorMessage;
                            fetcherData.Finished = true;
                            fetcherData.Signal.Release();
                        }
                        else
                        {
                            Log.Debug(this, String.Format(CultureInfo.InvariantCulture, "Got unexpected new results for finished fetch job for user: '{0}' on access control system: {1}", e.UserName, _configHost.GuidHost));
                        }
                    }
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (ObjectDisposedException)
            {
                // No error handling
            }
            catch (Exception ex)
            {
                Log.Error(this, String.Format(CultureInfo.InvariantCulture, "Error while responding to personalized configuration status changed event for user: '{0}' on access control system: {1} with message: {2}", e.UserName, _configHost.GuidHost, ex.Message), ex);
            }
        }
        
        private void AccessControlSystem_PersonalizedConfigurationChanged(object sender, PersonalizedConfigurationChangedEventArgs e)
        {
            // config has changed on the AC server side (such as new devices and their permissions)
            // need to fetch AC personalized configuration for the specific user
            try
            {
                // Start automatic updating of personalized configuration for current user
                KeyValuePair<string, ItemAuthorizationFetcherUserIdData> userIdData = _userIds.ToArray().ToList().FirstOrDefault(x => x.Value.User.Username == e.UserName);
                // FirstOrDefault returns a pair with null key and value when no tracked user has
                // that name, which this comparison detects. When several Sids share the name, only
                // the first one found is refreshed.
                if (!userIdData.Equals(new KeyValuePair<string, ItemAuthorizationFetcherUserIdData>(null, null)))
                {
                    StartOrAppendNewFetchTask(userIdData.Value.User);
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(this, String.Format(CultureInfo.InvariantCulture, "Error while responding to personalized configuration changed event for user: '{0}' on access control system: {1} with message: {2}", e.UserName, _configHost.GuidHost, ex.Message), ex);
            }
        }
        
        /// <summary>
        /// Every tracked user gets a refresh, queued behind any fetch already running.
        /// </summary>
        private void AccessControlSystem_SystemUpdated(object sender, EventArgs e)
        {
            foreach (KeyValuePair<string, ItemAuthorizationFetcherUserIdData> item in _userIds.ToArray())
            {
                StartOrAppendNewFetchTask(item.Value.User);
            }
        }

        /// <summary>
        /// Starts a fetch only when the Sid has no queue and otherwise does nothing, which stops
        /// the polling loop from piling up fetches. The task gets its own CancellationTokenSource,
        /// disposed when the fetch ends. The completion source finishes after that disposal, and a
        /// follow-up fetch waits on its task.
        /// </summary>
        private void StartNewFetchTask(IUser user)
        {
            lock (_activeTasksLock)
            {
                if (!_activeTasks.ContainsKey(user.Sid))
                {
                    var cancellationTokenSource = new CancellationTokenSource();
                    SemaphoreSlim startEvent = new SemaphoreSlim(0, 1);
                    var taskCompletionSource = new TaskCompletionSource<object>();

                    // Start the new fetcher thread.
                    Task.Factory.StartNew(() => FetchItemAuthorizationsForUser(startEvent, user, cancellationTokenSource.Token)
                        .ContinueWith(fetchTask => cancellationTokenSource.Dispose())
                        .ContinueWith(fetchTask => taskCompletionSource.SetResult(null)));

                    ItemAuthorizationFetcherActiveThreadsData itemAuthorizationFetcherActiveThreadsData = new ItemAuthorizationFetcherActiveThreadsData(taskCompletionSource.Task, cancellationTokenSource);
                    Queue<ItemAuthorizationFetcherActiveThreadsData> queue = new Queue<ItemAuthorizationFetcherActiveThreadsData>();

                    queue.Enqueue(itemAuthorizationFetcherActiveThreadsData);
                    _activeTasks.Add(user.Sid, queue);

                    startEvent.Release();
                }
            }
        }

        /// <summary>
        /// With no queue, a fetch starts at once. With one running fetch, a follow-up starts 2000
        /// ms after that fetch's completion task finishes. With a follow-up already waiting, this
        /// returns, because that fetch has not started yet. A queue that exists but is empty,
        /// emptied by RemoveUser or Close while a fetch is finishing, matches no branch and nothing
        /// is scheduled. The nested StartNewFetchTask call re-enters the same lock, which Monitor
        /// allows.
        /// </summary>
        private void StartOrAppendNewFetchTask(IUser user)
        {
            lock (_activeTasksLock)
            {
                Queue<ItemAuthorizationFetcherActiveThreadsData> queue;

                if (_activeTasks.TryGetValue(user.Sid, out queue))
                {
                    if (queue.Count == 1)
                    {
                        const int delay = 2000;
                        ItemAuthorizationFetcherActiveThreadsData itemAuthorizationFetcherActiveThreadsData = queue.First();
                        var cancellationTokenSource = new CancellationTokenSource();
                        // Initial count 1, because this follow-up's queue entry is already in
                        // place when it runs and no one will call Release for it.
                        SemaphoreSlim startEvent = new SemaphoreSlim(1, 1);
                        var taskCompletionSource = new TaskCompletionSource<object>();

                        // Wait for the previous thread to finish
                        // and then start a new thread with a delay
                        itemAuthorizationFetcherActiveThreadsData.Task.ContinueAfterDelay(delay, async (waitTask) =>
                        {
                            await FetchItemAuthorizationsForUser(startEvent, user, cancellationTokenSource.Token)
                                .ContinueWith(fetchTask => cancellationTokenSource.Dispose())
                                .ContinueWith(fetchTask => taskCompletionSource.SetResult(null));
                        });
                        queue.Enqueue(new ItemAuthorizationFetcherActiveThreadsData(taskCompletionSource.Task, cancellationTokenSource));
                    }
                    else if (queue.Count == 2)
                    {
                            // Allways keep the current task and one new.
                            return;
                    }
                }
                else
                {
                    StartNewFetchTask(user);
                }
            }
        }

        /// <summary>
        /// Tells the event server, through the packet handler queue, that rights changed for this
        /// user Sid on this host. Called only when UpdateAccessControlUserRights reported a change.
        /// </summary>
        private void SignalConfigurationUpdated(IUser user)
        {
            _packetHandler.Queue.Enqueue((XQueue)null, _configHost.GuidHost, _configHost.Address, MessageType.SignalItemAuthorizationUpdated, user.Sid);
        }

        /// <summary>
        /// Cancels and disposes only the polling loop's source; Close is what releases event
        /// subscriptions and per-user fetches. After Close the field is null, so this only sets
        /// _disposed.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    if (_cancellationTokenSource != null)
                    {
                        _cancellationTokenSource.Cancel();
                        _cancellationTokenSource.Dispose();
                    }
                }

                _disposed = true;
            }
        }

        /// <summary>
        /// Starts the polling loop only when no loop source exists, then resolves the access
        /// control system for this host and subscribes to its events. If no system is found,
        /// _accessControlSystem stays null and AddUser ignores every user.
        /// </summary>
        public void Start()
        {
            if (_cancellationTokenSource == null)
            {
                _cancellationTokenSource = new CancellationTokenSource();
                Task.Factory.StartNew(() => CheckObsoletePersonalizedConfiguration(_cancellationTokenSource.Token));
            }
            _accessControlSystem = AccessControlManager.Instance.GetAccessControlSystem(_configHost.GuidHost);
            if (_accessControlSystem != null)
            {
                _accessControlSystem.PersonalizedConfigurationChanged += AccessControlSystem_PersonalizedConfigurationChanged;
                _accessControlSystem.FetchPersonalizedConfigurationStatusChanged += AccessControlSystem_FetchPersonalizedConfigurationStatusChanged;
                _accessControlSystem.SystemUpdated += AccessControlSystem_SystemUpdated;
            }
        }

        /// <summary>
        /// Cancels the polling loop, unsubscribes from the events, cancels every queued or running
        /// fetch and forgets all users. Queue keys stay in _activeTasks until the running fetches'
        /// finally blocks remove them.
        /// </summary>
        public void Close()
        {
            if (_cancellationTokenSource != null)
            {
                _cancellationTokenSource.Cancel();
                _cancellationTokenSource.Dispose();
                _cancellationTokenSource = null;
            }
            if (_accessControlSystem != null)
            {
                _accessControlSystem.PersonalizedConfigurationChanged -= AccessControlSystem_PersonalizedConfigurationChanged;
                _accessControlSystem.FetchPersonalizedConfigurationStatusChanged -= AccessControlSystem_FetchPersonalizedConfigurationStatusChanged;
                _accessControlSystem.SystemUpdated -= AccessControlSystem_SystemUpdated;
                _accessControlSystem = null;
            }

            lock (_activeTasksLock)
            {
                foreach (Queue<ItemAuthorizationFetcherActiveThreadsData> queue in _activeTasks.Values)
                {
                    while (queue.Count > 0)
                    {
                        ItemAuthorizationFetcherActiveThreadsData activeTasksData = queue.Dequeue();
                        activeTasksData.CancellationTokenSource.Cancel();
                    }

                }
            }
            _userIds.Clear();
        }

        /// <summary>
        /// Tracks a user only after Start found an access control system, and only for
        /// UserType.UserAD users of this host. TryAdd by Sid ignores duplicates, so repeating the
        /// call starts no second fetch. NextUpdate begins at DateTime.MinValue, so the polling loop
        /// also counts the user as due until the first fetch completes.
        /// </summary>
        public void AddUser(IUser user)
        {
            if (user == null)
                throw new ArgumentNullException("user");
            if (user.Sid == null)
                throw new ArgumentNullException("user, Sid is null.");

            // Only include users are on my host AccessConrol system
            if (_accessControlSystem != null && user.Type == UserType.UserAD && user.SystemId == _configHost.GuidHost)
            {
                var newUser = new ItemAuthorizationFetcherUserIdData(user);
                // We add user on the fetcher to keep personalizedConfig up to date
                if (_userIds.TryAdd(user.Sid, newUser))
                    StartNewFetchTask(user);
            }
        }

        /// <summary>
        /// Stops tracking the user and cancels any running or queued fetch for it. A user that was
        /// never tracked returns early without touching _activeTasks.
        /// </summary>
        public void RemoveUser(IUser user)
        {
            if (user == null)
                throw new ArgumentNullException("user");
            if (user.Sid == null)
                throw new ArgumentNullException("user, Sid is null.");

            ItemAuthorizationFetcherUserIdData itemAuthorizationFetcherUserIdData;
            if (!_userIds.TryRemove(user.Sid, out itemAuthorizationFetcherUserIdData))
                return;

            lock (_activeTasksLock)
            {
                Queue<ItemAuthorizationFetcherActiveThreadsData> queue;
                if (_activeTasks.TryGetValue(user.Sid, out queue))
                {
                    while (queue.Count > 0)
                    {
                        ItemAuthorizationFetcherActiveThreadsData activeTasksData = queue.Dequeue();
                        activeTasksData.CancellationTokenSource.Cancel();
                    }
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
