/*
 * Schedules work on registered hosts and repositories and tracks what is still running. Each host
 * operation builds one task per requested host, wraps it in a RuntimeContext and appends it to
 * that host's queue, where only the head may run. A call made with parallel false is also
 * registered as a batch under its sequence number, so its hosts run one after another in array
 * order. When a context finishes, HostRuntimeContextCompleteEvent removes it from both queues and
 * StartNextHostTask starts whatever is now allowed. Repository tasks skip the host queues and
 * start at once, and every dictionary is guarded by _lock.
 */
using System;
using System.Collections.Generic;
using VideoOS.SoftwareManager.Core.Host;
using VideoOS.SoftwareManager.Core.Observer;
using VideoOS.SoftwareManager.Core.Package;
using VideoOS.SoftwareManager.Core.Repository;
using VideoOS.SoftwareManager.Core.Task;
using VideoOS.SoftwareManager.Core.Utils;
using VideoOS.SoftwareManager.Core.Zip;

namespace VideoOS.SoftwareManager.Core.Manager
{
    public class Manager
    {
        /// <summary>
        /// Single monitor for every dictionary below. Monitor locks are reentrant, so methods that
        /// already hold it (StopHostTasks, the completion handler, the batch methods) can call
        /// StartHostTasks and the verify helpers, which take it again.
        /// </summary>
        protected object _lock = new object();

        /// <summary>
        /// Registered hosts by ID. Batch methods index it directly once VerifyObservableHostIDs has
        /// checked the IDs.
        /// </summary>
        protected Dictionary<Guid, Host.Host> _hosts; 
        protected Dictionary<Guid, Repository.Repository> _repositories; 

        /// <summary>
        /// Per-host FIFO of contexts. Only the head is ever started, so tasks on one host run one
        /// at a time in queue order. The entry is removed once its queue drains, so a present key
        /// means pending work.
        /// </summary>
        protected Dictionary<Guid, Queue<RuntimeContext>> _hostTaskQueues; 
        /// <summary>
        /// Repository contexts not yet completed, keyed by sequence number so the completion
        /// handler removes exactly the one that finished. An empty inner dictionary is removed.
        /// </summary>
        protected Dictionary<Guid, Dictionary<long, RuntimeContext>> _repositoryTaskLists;
        /// <summary>
        /// Shared counter behind NextSequenceNumber. Host batches and repository tasks both draw
        /// from it, so their numbers never collide as dictionary keys.
        /// </summary>
        private long _sequenceNumber;
        /// <summary>
        /// Only for calls made with parallel false: maps the sequence number to that call's
        /// contexts in host-array order. A context of such a batch may start only while it heads
        /// both this queue and its host's queue.
        /// </summary>
        protected Dictionary<long, Queue<RuntimeContext>> _sequentialHostTaskList;

        public Manager()
        {
            _hosts = new Dictionary<Guid, Host.Host>();
            _repositories = new Dictionary<Guid, Repository.Repository>();
            _hostTaskQueues = new Dictionary<Guid, Queue<RuntimeContext>>();
            _sequentialHostTaskList = new Dictionary<long, Queue<RuntimeContext>>();
            _repositoryTaskLists = new Dictionary<Guid, Dictionary<long, RuntimeContext>>();
        }

        /// <summary>
        /// Interlocked.Increment makes the first value 1 and keeps values unique even without
        /// _lock.
        /// </summary>
        protected long NextSequenceNumber
        {
            get { return System.Threading.Interlocked.Increment(ref _sequenceNumber); }
        }

        /// <summary>
        /// Copies the values under the lock so the caller can enumerate the array while others add
        /// or remove entries. The order follows the dictionary and is not specified.
        /// </summary>
        public virtual Repository.Repository[] Repositories
        {
            get
            {
                lock (_lock)
                {
                    Repository.Repository[] repositories = new Repository.Repository[_repositories.Count];
                    _repositories.Values.CopyTo(repositories, 0);
                    return repositories;
                }
            }
        }

        /// <summary>
        /// Snapshot of the registered hosts, built the same way as Repositories.
        /// </summary>
        public virtual Host.Host[] Hosts
        {
            get
            {
                lock (_lock)
                {
                    Host.Host[] hosts = new Host.Host[_hosts.Count];
                    _hosts.Values.CopyTo(hosts, 0);
                    return hosts;
                }
            }
        }

        /// <summary>
        /// A host whose ID is already registered is not added, and the call returns false; the
        /// first registration stays.
        /// </summary>
        public virtual bool AddHost(Host.Host host)
        {
            lock (_lock)
            {
                if (!_hosts.ContainsKey(host.ID))
                {
                    _hosts.Add(host.ID, host);
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Same rule as AddHost: returns false and keeps the existing entry when the ID is taken.
        /// </summary>
        public virtual bool AddRepository(Repository.Repository repository)
        {
            lock (_lock)
            {
                if (!_repositories.ContainsKey(repository.ID))
                {
                    _repositories.Add(repository.ID, repository);
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Creates the host's queue on first use, so callers can index _hostTaskQueues[id] right
        /// after. It also subscribes the completion handler so the queues advance when the context
        /// finishes. It neither enqueues nor starts the context.
        /// </summary>
        protected virtual RuntimeContext CreateRuntimeContext(Guid id, Task.Task task, bool parallel, long sequenceNumber)
        {
            lock (_lock)
            {
                Queue<RuntimeContext> queue;
                if (!_hostTaskQueues.TryGetValue(id, out queue))
                {
                    queue = new Queue<RuntimeContext>();
                    _hostTaskQueues.Add(id, queue);
                }

                RuntimeContext runtimeContext = new RuntimeContext(id, task, parallel, sequenceNumber);
                runtimeContext.RuntimeContextCompleteEvent += this.HostRuntimeContextCompleteEvent;
                return runtimeContext;
            }
        }

        /// <summary>
        /// Queues one delete task per listed host, all sharing one sequence number. With parallel
        /// true each starts as soon as it heads its host queue. The lock is held until
        /// StartHostTasks returns, and the completion handler needs the same lock, so a task that
        /// ends at once cannot touch the queues before the call is fully recorded.
        /// </summary>
        public virtual void DeleteLocalPackage(VideoOS.SoftwareManager.Core.Package.Package package, ObservableHost[] hostIDs, bool parallel)
        {
            lock (_lock)
            {
                Queue<RuntimeContext> localTaskList = new Queue<RuntimeContext>();
                // Checked before the loop, so an unknown host throws
                // SoftwareManagerInvalidHostIDException before any context of this call is queued.
                VerifyObservableHostIDs(hostIDs);
                List<Guid> startHosts = new List<Guid>();

                // create list
                long sequenceNumber = NextSequenceNumber;
                // Each entry gets its own task. The same host ID listed twice yields two contexts
                // that run one after the other on that host's queue.
                foreach (ObservableHost host in hostIDs)
                {
                    var task = _hosts[host.HostID].GetDeleteLocalPackage(package);

                    foreach (var observer in host.Observers)
                    {
                        task.AttachObserver(observer);
                    }

                    RuntimeContext runtimeContext = CreateRuntimeContext(host.HostID, task, parallel, sequenceNumber);
                    // Appended behind any earlier work on that host, whatever call queued it.
                    _hostTaskQueues[host.HostID].Enqueue(runtimeContext);
                    localTaskList.Enqueue(runtimeContext);
                    startHosts.Add(host.HostID);
                }

                // Setup sequential list
                if (!parallel)
                {
                    // Stored only for sequential calls. StartHostTasks and StartNextHostTask look
                    // it up by sequence number to decide which host may go next.
                    _sequentialHostTaskList.Add(sequenceNumber, localTaskList);
                }

                // start
                StartHostTasks(startHosts.ToArray());
            }
        }

        /// <summary>
        /// Returns null when no host has this ID.
        /// </summary>
        public virtual Host.Host GetHost(Guid id)
        {
            lock (_lock)
            {
                Host.Host host = null;
                _hosts.TryGetValue(id, out host);
                return host;
            }
        }

        /// <summary>
        /// Same batch pattern as DeleteLocalPackage, queueing each host's GetHostInfo task.
        /// </summary>
        public virtual void GetHostInfo(ObservableHost[] hostIDs, bool parallel)
        {
            lock (_lock)
            {
                // create list
                Queue<RuntimeContext> localTaskList = new Queue<RuntimeContext>();
                VerifyObservableHostIDs(hostIDs);
                List<Guid> startHosts = new List<Guid>();

                long sequenceNumber = NextSequenceNumber;

                foreach (ObservableHost host in hostIDs)
                {
                    var task = _hosts[host.HostID].GetHostInfo();

                    foreach (var observer in host.Observers)
                    {
                        task.AttachObserver(observer);
                    }

                    RuntimeContext runtimeContext = CreateRuntimeContext(host.HostID, task, parallel, sequenceNumber);
                    _hostTaskQueues[host.HostID].Enqueue(runtimeContext);

                    localTaskList.Enqueue(runtimeContext);
                    startHosts.Add(host.HostID);
                }

                // Setup sequential list
                if (!parallel)
                {
                    _sequentialHostTaskList.Add(sequenceNumber, localTaskList);
                }

                // start
                StartHostTasks(startHosts.ToArray());
            }
        }

        /// <summary>
        /// Same batch pattern, with each host's GetInstalledPackages task.
        /// </summary>
        public virtual void GetInstalledPackages(ObservableHost[] hostIDs, bool parallel)
        {
            lock (_lock)
            {
                // create list
                Queue<RuntimeContext> localTaskList = new Queue<RuntimeContext>();
                VerifyObservableHostIDs(hostIDs);
                List<Guid> startHosts = new List<Guid>();

                long sequenceNumber = NextSequenceNumber;
                foreach (ObservableHost host in hostIDs)
                {
                    var task = _hosts[host.HostID].GetInstalledPackages();

                    foreach (var observer in host.Observers)
                    {
                        task.AttachObserver(observer);
                    }

                    RuntimeContext runtimeContext = CreateRuntimeContext(host.HostID, task, parallel, sequenceNumber);
                    _hostTaskQueues[host.HostID].Enqueue(runtimeContext);

                    localTaskList.Enqueue(runtimeContext);
                    startHosts.Add(host.HostID);
                }

                // Setup sequential list
                if (!parallel)
                {
                    _sequentialHostTaskList.Add(sequenceNumber, localTaskList);
                }

                // start
                StartHostTasks(startHosts.ToArray());
            }
        }

        /// <summary>
        /// Same batch pattern, with each host's GetLocalPackages task.
        /// </summary>
        public virtual void GetLocalPackages(ObservableHost[] hostIDs, bool parallel)
        {
            lock (_lock)
            {
                // create list
                Queue<RuntimeContext> localTaskList = new Queue<RuntimeContext>();
                VerifyObservableHostIDs(hostIDs);
                List<Guid> startHosts = new List<Guid>();

                long sequenceNumber = NextSequenceNumber;
                foreach (ObservableHost host in hostIDs)
                {
                    var task = _hosts[host.HostID].GetLocalPackages();

                    foreach (var observer in host.Observers)
                    {
                        task.AttachObserver(observer);
                    }

                    RuntimeContext runtimeContext = CreateRuntimeContext(host.HostID, task, parallel, sequenceNumber);
                    _hostTaskQueues[host.HostID].Enqueue(runtimeContext);

                    localTaskList.Enqueue(runtimeContext);
                    startHosts.Add(host.HostID);
                }

                // Setup sequential list
                if (!parallel)
                {
                    _sequentialHostTaskList.Add(sequenceNumber, localTaskList);
                }

                // start
                StartHostTasks(startHosts.ToArray());
            }
        }

        /// <summary>
        /// Same batch pattern, with each host's GetOSVersion task.
        /// </summary>
        public virtual void GetOSVersion(ObservableHost[] hostIDs, bool parallel)
        {
            lock (_lock)
            {
                // create list
                Queue<RuntimeContext> localTaskList = new Queue<RuntimeContext>();
                VerifyObservableHostIDs(hostIDs);
                List<Guid> startHosts = new List<Guid>();

                long sequenceNumber = NextSequenceNumber;
                foreach (ObservableHost host in hostIDs)
                {
                    var task = _hosts[host.HostID].GetOSVersion();

                    foreach (var observer in host.Observers)
                    {
                        task.AttachObserver(observer);
                    }

                    RuntimeContext runtimeContext = CreateRuntimeContext(host.HostID, task, parallel, sequenceNumber);
                    _hostTaskQueues[host.HostID].Enqueue(runtimeContext);

                    localTaskList.Enqueue(runtimeContext);
                    startHosts.Add(host.HostID);
                }

                // Setup sequential list
                if (!parallel)
                {
                    _sequentialHostTaskList.Add(sequenceNumber, localTaskList);
                }

                // start
                StartHostTasks(startHosts.ToArray());
            }
        }
        /// <summary>
        /// Starts the repository's GetPackages task at once, outside any host queue, so several
        /// such tasks on one repository can run together. An unknown repository ID throws before
        /// any task is built.
        /// </summary>
        public virtual void GetPackages(ObservableRepository repositoryID)
        {
            lock (_lock)
            {
                // check valid input
                if (!_repositories.ContainsKey(repositoryID.RepositoryID))
                {
                    throw new SoftwareManagerInvalidRepositoryIDException(string.Format("Unknown repository id: {0}", repositoryID.ToString()));
                }

                Task.Task task = _repositories[repositoryID.RepositoryID].Browser.GetPackages();
                foreach (var observer in repositoryID.Observers)
                {
                    task.AttachObserver(observer);
                }

                // The context is recorded in _repositoryTaskLists before Start while the lock is
                // still held, so its completion handler finds it to remove.
                CreateRepositoryRuntimeContext(repositoryID.RepositoryID, task).Start();
            }
        }

        /// <summary>
        /// Imports the package file through the repository browser with the given zip factory and
        /// starts the task immediately, reporting to the single observer.
        /// </summary>
        public virtual void ImportPackage(Guid repositoryId, string packagePath, IZipArchiveFactory zipArchiveFactory, VideoOS.SoftwareManager.Core.Observer.Observer observer)
        {
            lock (_lock)
            {
                // check valid input
                if (!_repositories.ContainsKey(repositoryId))
                {
                    throw new SoftwareManagerInvalidRepositoryIDException(string.Format("Unknown repository id: {0}", repositoryId));
                }

                // start
                var task = _repositories[repositoryId].Browser.ImportPackage(packagePath, zipArchiveFactory);
                task.AttachObserver(observer);

                CreateRepositoryRuntimeContext(repositoryId, task).Start();
            }
        }

        /// <summary>
        /// Takes no lock of its own; both callers already hold _lock. Repository contexts are
        /// always parallel, and their fresh sequence number is the key
        /// RepositoryRuntimeContextCompleteEvent uses to remove them.
        /// </summary>
        private RuntimeContext CreateRepositoryRuntimeContext(Guid repositoryId, Task.Task task)
        {
            long sequenceNumber = NextSequenceNumber;
            RuntimeContext runtimeContext = new RuntimeContext(repositoryId, task, true, sequenceNumber);
            runtimeContext.RuntimeContextCompleteEvent += this.RepositoryRuntimeContextCompleteEvent;

            Dictionary<long, RuntimeContext> list;
            if (!_repositoryTaskLists.TryGetValue(repositoryId, out list))
            {
                list = new Dictionary<long, RuntimeContext>();
                _repositoryTaskLists.Add(repositoryId, list);
            }

            list.Add(sequenceNumber, runtimeContext);
            return runtimeContext;
        }

        /// <summary>
        /// Returns null for an unknown ID.
        /// </summary>
        public virtual Repository.Repository GetRepository(Guid id)
        {
            lock (_lock)
            {
                Repository.Repository repository = null;
                _repositories.TryGetValue(id, out repository);
                return repository;
            }
        }

        /// <summary>
        /// Queues each host's installer task. With parallel false the package installs on one host
        /// at a time, in array order.
        /// </summary>
        public virtual void InstallPackage(Package.Package package, ObservableHost[] hostIDs, bool parallel)
        {
            lock (_lock)
            {
                // create list
                Queue<RuntimeContext> localTaskList = new Queue<RuntimeContext>();
                VerifyObservableHostIDs(hostIDs);
                List<Guid> startHosts = new List<Guid>();

                long sequenceNumber = NextSequenceNumber;
                foreach (ObservableHost host in hostIDs)
                {
                    var task = _hosts[host.HostID].GetPackageInstaller(package);

                    foreach (var observer in host.Observers)
                    {
                        task.AttachObserver(observer);
                    }

                    RuntimeContext runtimeContext = CreateRuntimeContext(host.HostID, task, parallel, sequenceNumber);
                    _hostTaskQueues[host.HostID].Enqueue(runtimeContext);

                    localTaskList.Enqueue(runtimeContext);
                    startHosts.Add(host.HostID);
                }

                // Setup sequential list
                if (!parallel)
                {
                    _sequentialHostTaskList.Add(sequenceNumber, localTaskList);
                }

                // start
                StartHostTasks(startHosts.ToArray());
            }
        }

        /// <summary>
        /// True while any host queue or repository dictionary exists. Both are removed once empty,
        /// so this covers contexts that are queued or running, or whose completion has not yet been
        /// handled.
        /// </summary>
        public virtual bool IsTasksRunning()
        {
            lock (_lock)
            {
                if (_hostTaskQueues.Count > 0 ||
                    _repositoryTaskLists.Count > 0)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Every ID is validated against both registries first, so an unknown ID throws even if an
        /// earlier ID has work. An ID counts as busy if it has either a host queue or a repository
        /// dictionary.
        /// </summary>
        public virtual bool IsTasksRunning(Guid[] ids)
        {
            lock (_lock)
            {
                foreach (Guid id in ids)
                {
                    if (!_hosts.ContainsKey(id) && !_repositories.ContainsKey(id))
                    {
                        throw new SoftwareManagerInvalidParametersException(string.Format("Unknown id: {0}", id.ToString()));
                    }
                }

                foreach (Guid id in ids)
                {
                    if (_hostTaskQueues.ContainsKey(id) ||
                        _repositoryTaskLists.ContainsKey(id) )
                    {
                        return true;
                    }
                }

                return false;
            }
        }
        /// <summary>
        /// Like the other batches, a ping goes to the back of each host's queue, so it waits for
        /// earlier work on that host.
        /// </summary>
        public virtual void Ping(ObservableHost[] hostIDs, bool parallel)
        {
            lock (_lock)
            {
                // create list
                Queue<RuntimeContext> localTaskList = new Queue<RuntimeContext>();
                VerifyObservableHostIDs(hostIDs);
                List<Guid> startHosts = new List<Guid>();

                long sequenceNumber = NextSequenceNumber;
                foreach (ObservableHost host in hostIDs)
                {
                    var task = _hosts[host.HostID].GetPing();

                    foreach (var observer in host.Observers)
                    {
                        task.AttachObserver(observer);
                    }

                    RuntimeContext runtimeContext = CreateRuntimeContext(host.HostID, task, parallel, sequenceNumber);
                    _hostTaskQueues[host.HostID].Enqueue(runtimeContext);

                    localTaskList.Enqueue(runtimeContext);
                    startHosts.Add(host.HostID);
                }

                // Setup sequential list
                if (!parallel)
                {
                    _sequentialHostTaskList.Add(sequenceNumber, localTaskList);
                }

                // start
                StartHostTasks(startHosts.ToArray());
            }
        }

        /// <summary>
        /// With parallel false the hosts reboot one after another, each waiting until the previous
        /// host's context completes.
        /// </summary>
        public virtual void Reboot(ObservableHost[] hostIDs, bool parallel)
        {
            lock (_lock)
            {
                // create list
                Queue<RuntimeContext> localTaskList = new Queue<RuntimeContext>();
                VerifyObservableHostIDs(hostIDs);
                List<Guid> startHosts = new List<Guid>();

                long sequenceNumber = NextSequenceNumber;
                foreach (ObservableHost host in hostIDs)
                {
                    var task = _hosts[host.HostID].GetRebooter();

                    foreach (var observer in host.Observers)
                    {
                        task.AttachObserver(observer);
                    }

                    RuntimeContext runtimeContext = CreateRuntimeContext(host.HostID, task, parallel, sequenceNumber);
                    _hostTaskQueues[host.HostID].Enqueue(runtimeContext);

                    localTaskList.Enqueue(runtimeContext);
                    startHosts.Add(host.HostID);
                }

                // Setup sequential list
                if (!parallel)
                {
                    _sequentialHostTaskList.Add(sequenceNumber, localTaskList);
                }

                // start
                StartHostTasks(startHosts.ToArray());
            }
        }

        /// <summary>
        /// The IDs are copied from _hosts under the lock, so the verification inside the overload
        /// passes.
        /// </summary>
        public virtual void StopHostTasks(StopLevels levels)
        {
            lock (_lock)
            {
                var ids = new Guid[_hosts.Count];
                _hosts.Keys.CopyTo(ids, 0);
                StopHostTasks(ids, levels);
            }
        }

        /// <summary>
        /// First stops only each queue's head, the context running or next to run on that host.
        /// Remaining stops everything behind the head, and All stops the whole queue. Stopped
        /// contexts are not removed here; each leaves its queue through the completion handler once
        /// it has been started in turn.
        /// </summary>
        public virtual void StopHostTasks(Guid[] hostIDs, StopLevels levels)
        {
            lock (_lock)
            {
                VerifyHostIDs(hostIDs);
                foreach (Guid id in hostIDs)
                {
                    Queue<RuntimeContext> queue;
                    if (_hostTaskQueues.TryGetValue(id, out queue) && queue.Count > 0)
                    {
                        var tasklist = queue.ToArray();
                        bool first = true;
                        foreach (RuntimeContext command in tasklist)
                        {
                            switch (levels)
                            {
                                case StopLevels.First:
                                    command.Stop();
                                    break;
                                case StopLevels.Remaining:
                                    // Ignore first.
                                    if (!first)
                                    {
                                        command.Stop();
                                    }

                                    break;
                                case StopLevels.All:
                                default:
                                    command.Stop();
                                    break;
                            }

                            // First needs only the head, so the loop ends after one pass.
                            if (levels == StopLevels.First)
                            {
                                break;
                            }

                            first = false;
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Uses a copy of the repository keys, so the overload's ID check passes.
        /// </summary>
        public virtual void StopRepositoryTasks()
        {
            lock (_lock)
            {
                var ids = new Guid[_repositories.Count];
                _repositories.Keys.CopyTo(ids, 0);
                StopRepositoryTasks(ids);
            }
        }

        /// <summary>
        /// All IDs are checked before any Stop, so an unknown ID leaves every task untouched. Every
        /// recorded context of each repository is stopped; there are no levels because repository
        /// tasks are not queued.
        /// </summary>
        public virtual void StopRepositoryTasks(Guid[] repositoryIDs)
        {
            lock (_lock)
            {
                foreach (Guid id in repositoryIDs)
                {
                    if (!_repositories.ContainsKey(id))
                    {
                        throw new SoftwareManagerInvalidRepositoryIDException(string.Format("Unknown repository id: {0}", id.ToString()));
                    }
                }

                foreach (Guid id in repositoryIDs)
                {
                    Dictionary<long, RuntimeContext> queue;
                    if (_repositoryTaskLists.TryGetValue(id, out queue))
                    {
                        foreach (RuntimeContext command in queue.Values)
                        {
                            command.Stop();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only the registry entry goes, returning false when the ID was absent. Contexts already
        /// queued for the ID stay, and later batch calls with it throw in verification.
        /// </summary>
        public virtual bool RemoveHost(Guid hostID)
        {
            lock (_lock)
            {
                return _hosts.Remove(hostID);
            }
        }

        /// <summary>
        /// Removes only the registry entry, returning false for an unknown ID. Recorded repository
        /// contexts are left as they are.
        /// </summary>
        public virtual bool RemoveRepository(Guid repositoryID)
        {
            lock (_lock)
            {
                return _repositories.Remove(repositoryID);
            }
        }

        /// <summary>
        /// Runs on the finished context's start thread after its task's Start returns, and waits
        /// for _lock. It unsubscribes itself and drops the context from its host queue and, for a
        /// sequential batch, from the batch queue. Either queue is removed once empty, and then
        /// StartNextHostTask starts what is now unblocked.
        /// </summary>
        protected virtual void HostRuntimeContextCompleteEvent(RuntimeContext subject)
        {
            lock (_lock)
            {
                Guid id = subject.ID;
                subject.RuntimeContextCompleteEvent -= this.HostRuntimeContextCompleteEvent;

                Queue<RuntimeContext> queue;
                if (_hostTaskQueues.TryGetValue(id, out queue))
                {
                    // Only heads are started, so the finished context should be at the head; the
                    // check keeps a mismatch from dequeuing a different context.
                    if (subject == queue.Peek())
                    {
                        queue.Dequeue();
                    }

                    if (queue.Count == 0)
                    {
                        _hostTaskQueues.Remove(id);
                    }
                }

                Queue<RuntimeContext> sequentialQueue;
                // Parallel calls never add an entry here, so this step applies only to sequential
                // batches.
                if (_sequentialHostTaskList.TryGetValue(subject.SequenceNumber, out sequentialQueue))
                {
                    if (subject == sequentialQueue.Peek())
                    {
                        sequentialQueue.Dequeue();
                    }

                    if (sequentialQueue.Count == 0)
                    {
                        _sequentialHostTaskList.Remove(subject.SequenceNumber);
                    }
                }

                StartNextHostTask(subject);
            }
        }

        /// <summary>
        /// Removes the finished repository context by sequence number and drops the repository's
        /// dictionary once empty. Nothing else is started, since repository tasks do not wait on
        /// each other.
        /// </summary>
        protected virtual void RepositoryRuntimeContextCompleteEvent(RuntimeContext subject)
        {
            lock (_lock)
            {
                Guid id = subject.ID;
                subject.RuntimeContextCompleteEvent -= this.RepositoryRuntimeContextCompleteEvent;

                Dictionary<long, RuntimeContext> queue;
                if (_repositoryTaskLists.TryGetValue(id, out queue))
                {
                    queue.Remove(subject.SequenceNumber);
                    if (queue.Count == 0)
                    {
                        _repositoryTaskLists.Remove(id);
                    }
                }
            }
        }

        /// <summary>
        /// Handles two follow-ups: the finished context's host may have more queued, and its
        /// sequential batch may now let its next host go. The batch's new head starts only if it
        /// also heads its own host queue. Example: batch 7 over A and B, with B busy on an earlier
        /// task X. When A finishes, B's context is not B's head, so nothing starts; when X
        /// completes, this runs for X and StartHostTasks starts B's context.
        /// </summary>
        protected virtual void StartNextHostTask(RuntimeContext runtimeContext)
        {
            lock (_lock)
            {
                Guid id = runtimeContext.ID;
                Queue<RuntimeContext> queue;
                if (_hostTaskQueues.TryGetValue(id, out queue) && queue.Count > 0)
                {
                    StartHostTasks(new Guid[] { id });
                }

                Queue<RuntimeContext> hostTasks, sequentialTasks;
                if (_sequentialHostTaskList.TryGetValue(runtimeContext.SequenceNumber, out sequentialTasks) &&
                    sequentialTasks.Count > 0 &&
                    _hostTaskQueues.TryGetValue(sequentialTasks.Peek().ID, out hostTasks) &&
                    hostTasks.Peek() == sequentialTasks.Peek())
                {
                    sequentialTasks.Peek().Start();
                }
            }
        }

        /// <summary>
        /// A parallel head always starts, but a sequential head starts only while it also heads its
        /// batch queue. Example: sequential batch 7 over A and B. A's context heads both queues and
        /// starts; B's context heads B's queue, but the batch head is A's, so it waits. A later
        /// parallel context on B waits too, because it is not B's head.
        /// </summary>
        protected virtual void StartHostTasks(Guid[] hostIDs)
        {
            lock (_lock)
            {
                foreach (Guid id in hostIDs)
                {
                    Queue<RuntimeContext> queue;
                    if (_hostTaskQueues.TryGetValue(id, out queue) && queue.Count > 0)
                    {
                        if (queue.Peek().Parallel)
                        {
                            // Start on a context already started has no further effect, so
                            // repeating a host ID starts nothing twice.
                            queue.Peek().Start();
                        }
                        else
                        {
                            Queue<RuntimeContext> sequenceQueue;
                            if (_sequentialHostTaskList.TryGetValue(queue.Peek().SequenceNumber, out sequenceQueue) &&
                                sequenceQueue.Count > 0 &&
                                sequenceQueue.Peek() == queue.Peek())
                            {
                                queue.Peek().Start();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Uninstall batch, built and started like the others with each host's
        /// GetPackageUnInstaller task.
        /// </summary>
        public virtual void UnInstallPackage(VideoOS.SoftwareManager.Core.Package.Package package, ObservableHost[] hostIDs, bool parallel)
        {
            lock (_lock)
            {
                // create list
                Queue<RuntimeContext> localTaskList = new Queue<RuntimeContext>();
                VerifyObservableHostIDs(hostIDs);
                List<Guid> startHosts = new List<Guid>();

                // create list
                long sequenceNumber = NextSequenceNumber;
                foreach (ObservableHost host in hostIDs)
                {
                    var task = _hosts[host.HostID].GetPackageUnInstaller(package);

                    foreach (var observer in host.Observers)
                    {
                        task.AttachObserver(observer);
                    }

                    RuntimeContext runtimeContext = CreateRuntimeContext(host.HostID, task, parallel, sequenceNumber);
                    _hostTaskQueues[host.HostID].Enqueue(runtimeContext);
                    localTaskList.Enqueue(runtimeContext);
                    startHosts.Add(host.HostID);
                }

                // Setup sequential list
                if (!parallel)
                {
                    _sequentialHostTaskList.Add(sequenceNumber, localTaskList);
                }

                // start
                StartHostTasks(startHosts.ToArray());
            }
        }

        /// <summary>
        /// Each upload task is built by the repository's Uploader for a specific host but queued on
        /// that host's queue. It is therefore ordered with that host's other work, and
        /// StopRepositoryTasks and IsTasksRunning for the repository ID do not see it.
        /// </summary>
        public virtual void UploadPackage(VideoOS.SoftwareManager.Core.Package.Package package, Guid repositoryID, ObservableHost[] hostIDs, bool parallel)
        {
            lock (_lock)
            {
                // check valid input
                if (!_repositories.ContainsKey(repositoryID))
                {
                    throw new SoftwareManagerInvalidRepositoryIDException(string.Format("Unknown repository id: {0}", repositoryID.ToString()));
                }


                // create list

                Host.Host host;
                Queue<RuntimeContext> localTaskList = new Queue<RuntimeContext>();

                // create list
                VerifyObservableHostIDs(hostIDs);
                List<Guid> startHosts = new List<Guid>();

                Repository.Repository repository = _repositories[repositoryID];
                long sequenceNumber = NextSequenceNumber;
                foreach (ObservableHost hostID in hostIDs)
                {
                    host = _hosts[hostID.HostID];
                    var task = repository.Uploader.PackageUploader(package, host);

                    foreach (var observer in hostID.Observers)
                    {
                        task.AttachObserver(observer);
                    }

                    RuntimeContext runtimeContext = CreateRuntimeContext(hostID.HostID, task, parallel, sequenceNumber);
                    _hostTaskQueues[hostID.HostID].Enqueue(runtimeContext);

                    localTaskList.Enqueue(runtimeContext);
                    startHosts.Add(hostID.HostID);
                }

                // Setup sequential list
                if (!parallel)
                {
                    _sequentialHostTaskList.Add(sequenceNumber, localTaskList);
                }

                // start
                StartHostTasks(startHosts.ToArray());
            }
        }

        /// <summary>
        /// Throws for the first unregistered host ID. Callers run it before building any task, so a
        /// bad array leaves the queues unchanged.
        /// </summary>
        protected virtual void VerifyObservableHostIDs(ObservableHost[] hostIDs)
        {
            lock (_lock)
            {
                foreach (ObservableHost id in hostIDs)
                {
                    if (!_hosts.ContainsKey(id.HostID))
                    {
                        throw new SoftwareManagerInvalidHostIDException(string.Format("Unknown host id: {0}", id.HostID.ToString()));
                    }
                }
            }
        }

        /// <summary>
        /// Guid-array counterpart, used by StopHostTasks.
        /// </summary>
        protected virtual void VerifyHostIDs(Guid[] hostIDs)
        {
            lock (_lock)
            {
                foreach (Guid id in hostIDs)
                {
                    if (!_hosts.ContainsKey(id))
                    {
                        throw new SoftwareManagerInvalidHostIDException(string.Format("Unknown host id: {0}", id.ToString()));
                    }
                }
            }
        }

        /// <summary>
        /// Blocks with no deadline until IsTasksRunning returns false.
        /// </summary>
        public virtual void WaitForAllTasks()
        {
            WaitForAllTasks(System.Threading.Timeout.Infinite);
        }

        /// <summary>
        /// Polls IsTasksRunning every 100 ms without holding _lock, so completion handlers can keep
        /// draining the queues meanwhile. When the deadline passes it returns quietly, with no sign
        /// that tasks remain. Example: 250 ms checks near 0, 100 and 200 ms and then stops; with 0
        /// the deadline has already passed and the loop does not run.
        /// </summary>
        public virtual void WaitForAllTasks(int millisecondsTimeout)
        {
            // Timeout.Infinite is -1; any other negative value is rejected.
            if (millisecondsTimeout < System.Threading.Timeout.Infinite)
            {
                throw new ArgumentOutOfRangeException("The value of millisecondsTimeout is negative and is not equal to Timeout.Infinite in milliseconds.");
            }

            // Infinite maps to DateTime.MaxValue, so the deadline is never reached.
            DateTime endTime = millisecondsTimeout == System.Threading.Timeout.Infinite ? DateTime.MaxValue : DateTime.Now.AddMilliseconds(millisecondsTimeout);
            while (DateTime.Now.CompareTo(endTime) < 0)
            {
                if (!IsTasksRunning())
                {
                    break;
                }

                System.Threading.Thread.Sleep(100);
            }
        }
    }
}
