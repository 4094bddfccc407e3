/*
 * Starts test tasks for the manager's hosts and repositories and tracks each running
 * RuntimeContext in one of two dictionaries keyed by host or repository id, guarded by a single
 * lock. TestHosts and TestRepositories first check every id against the manager, then create a
 * task, attach observers, register a context with a completion handler and start it. The
 * completion handlers remove finished contexts and drop ids whose list becomes empty, so a key is
 * present only while something still runs. IsTasksRunning, the Stop methods and WaitForAllTasks
 * all read that shared state; WaitForAllTasks polls it until it is empty or a timeout passes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Runtime.InteropServices;
using VideoOS.SoftwareManager.Core.Observer;
using VideoOS.SoftwareManager.Core.Task;
using VideoOS.SoftwareManager.Core.Utils;
using VideoOS.SoftwareManager.Core.Host;
using VideoOS.SoftwareManager.Core.Repository;

namespace VideoOS.SoftwareManager.Core.Manager
{
    /// <summary>
    /// Does Test
    /// </summary>
    public class Test
    {
        #region Private fields

        /// <summary>
        /// Supplies the current Hosts and Repositories; every id-taking public method checks it for
        /// null before using it.
        /// </summary>
        private Manager _manager;
        #endregion

        #region Internal fields

        /// <summary>
        /// Guards both task dictionaries. Monitor locks are reentrant, so a method holding it can
        /// call another method that locks it on the same thread.
        /// </summary>
        protected object _lock = new object();
        /// <summary>
        /// Maps a host id to the contexts started for it. An entry exists only while its list is
        /// non-empty, because HostRuntimeContextCompleteEvent removes emptied lists.
        /// </summary>
        protected Dictionary<Guid, List<RuntimeContext>> _hostTasksList;
        /// <summary>
        /// Same rule as the host dictionary, keyed by repository id and emptied by
        /// RepositoryRuntimeContextCompleteEvent.
        /// </summary>
        protected Dictionary<Guid, List<RuntimeContext>> _repositoryTasksList;
        #endregion
        #region Constructor

        public Test(Manager manager)
        {
            _manager = manager;
            _hostTasksList = new Dictionary<Guid, List<RuntimeContext>>();
            _repositoryTasksList = new Dictionary<Guid, List<RuntimeContext>>();
        }
        #endregion

        #region Public properties


        /// <summary>
        /// Gets the manager.
        /// </summary>
        /// <value>The manager.</value>
        public Manager Manager
        {
            get { return _manager; }
        }
        #endregion

        #region Private properties

        /// <summary>
        /// Rebuilt from _manager.Hosts on every read, so it reflects the manager's current hosts;
        /// Dictionary.Add throws if two hosts share an ID.
        /// </summary>
        private Dictionary<Guid, Host.Host> Hosts
        {
            get
            {
                Dictionary<Guid, Host.Host> result = new Dictionary<Guid, Host.Host>();
                foreach (Host.Host h in _manager.Hosts)
                {
                    result.Add(h.ID, h);
                }
                return result;
            }
        }

        /// <summary>
        /// Rebuilt from _manager.Repositories on every read, so it reflects the manager's current
        /// repositories; Dictionary.Add throws if two repositories share an ID.
        /// </summary>
        private Dictionary<Guid, VideoOS.SoftwareManager.Core.Repository.Repository> Repositories
        {
            get
            {
                Dictionary<Guid, VideoOS.SoftwareManager.Core.Repository.Repository> result = new Dictionary<Guid, VideoOS.SoftwareManager.Core.Repository.Repository>();
                foreach (VideoOS.SoftwareManager.Core.Repository.Repository r in _manager.Repositories)
                {
                    result.Add(r.ID, r);
                }
                return result;
            }
        }

        #endregion
        #region Public method

        /// <summary>
        /// Determines whether [is tasks running].
        /// </summary>
        /// <returns>
        /// 	True if tasks are running and false if no tasks are running
        /// </returns>
        public virtual bool IsTasksRunning()
        {
            lock (_lock)
            {
                // A plain count check is enough because emptied lists are removed from both
                // dictionaries.
                return (_hostTasksList.Count > 0) || (_repositoryTasksList.Count > 0);
            }
        }

        /// <summary>
        /// Determines whether [is tasks running].
        /// </summary>
        /// <param name="ids">The tasks Ids.</param>
        /// <returns>
        /// 	True if any of the tasks with originating from the ids are running and false if no tasks are running
        /// </returns>
        public virtual bool IsTasksRunning(Guid[] ids)
        {
            if (_manager == null)
            {
                throw new SoftwareManagerInvalidParametersException("Manager set in constructor is null");
            }

            lock (_lock)
            {
                Dictionary<Guid, Host.Host> hosts = Hosts;
                Dictionary<Guid, VideoOS.SoftwareManager.Core.Repository.Repository> repositories = Repositories;
                // Every id is checked before any answer is given, so ids {running host, unknown
                // id} throw instead of returning true.
                foreach (Guid id in ids)
                {
                    if (!hosts.ContainsKey(id) && !repositories.ContainsKey(id))
                    {
                        throw new SoftwareManagerInvalidParametersException(String.Format("Unknown id: {0}", id.ToString()));
                    }
                }
                foreach (Guid id in ids)
                {
                    // An id may belong to a host or a repository, so both dictionaries are
                    // searched.
                    if (_hostTasksList.ContainsKey(id) ||
                        (_repositoryTasksList.ContainsKey(id)))
                    {
                        return true;
                    }
                }
                return false;
            }
        }
        #endregion
        #region Methods - Event handling

        /// <summary>
        /// Called when a host runtime context has completed.
        /// </summary>
        /// <param name="subject">The subject.</param>
        protected virtual void HostRuntimeContextCompleteEvent(RuntimeContext subject)
        {
            lock (_lock)
            {
                // This is the host id passed to the RuntimeContext constructor in TestHosts, which
                // is the key the context was stored under.
                Guid hostId = subject.ID;


                // Remove event handler
                subject.RuntimeContextCompleteEvent -= new RuntimeContextCompleteEventHandler(HostRuntimeContextCompleteEvent);
                List<RuntimeContext> taskList;
                // If the id has no list, nothing is removed and the handler simply returns.
                if (_hostTasksList.TryGetValue(hostId, out taskList))
                {
                    // Remove the finished task
                    taskList.Remove(subject);

                    // If task list is empty, remove it
                    if (taskList.Count == 0)
                    {
                        _hostTasksList.Remove(hostId);
                    }
                }
            }
        }

        /// <summary>
        /// Called when a repository runtime context has completed.
        /// </summary>
        /// <param name="subject">The subject.</param>
        protected virtual void RepositoryRuntimeContextCompleteEvent(RuntimeContext subject)
        {
            lock (_lock)
            {
                // This is the repository id passed to the RuntimeContext constructor in
                // TestRepositories, the key the context was stored under.
                Guid repositoryId = subject.ID;

                // Remove event handler
                subject.RuntimeContextCompleteEvent -= new RuntimeContextCompleteEventHandler(RepositoryRuntimeContextCompleteEvent);
                List<RuntimeContext> taskList;
                // If the id has no list, nothing is removed and the handler simply returns.
                if (_repositoryTasksList.TryGetValue(repositoryId, out taskList))
                {
                    // Remove the finished task
                    taskList.Remove(subject);

                    // If task list is empty, remove it
                    if (taskList.Count == 0)
                    {
                        _repositoryTasksList.Remove(repositoryId);
                    }
                }
            }
        }

        #endregion
        #region Public method

        /// <summary>
        /// Stops all the host tasks.
        /// </summary>
        public virtual void StopHostTasks()
        {
            lock (_lock)
            {
                Dictionary<Guid, Host.Host> hostsDictionary = Hosts;
                Guid[] hostIDs = new Guid[hostsDictionary.Count];
                // A snapshot of every known host id; the overload below takes _lock again, which
                // succeeds because the lock is already held by this thread.
                hostsDictionary.Keys.CopyTo(hostIDs, 0);
                StopHostTasks(hostIDs);
            }
        }

        /// <summary>
        /// Stops the host tasks originating from the specified hosts.
        /// </summary>
        /// <param name="hostIDs">The hosts.</param>
        public virtual void StopHostTasks(Guid[] hostIDs)
        {
            if (_manager == null)
            {
                throw new SoftwareManagerInvalidParametersException("Manager set in constructor is null");
            }

            lock (_lock)
            {
                Dictionary<Guid, Host.Host> hosts = Hosts;
                // All ids are checked before any task is stopped, so one unknown id leaves every
                // task running.
                foreach (Guid hostId in hostIDs)
                {
                    if (!hosts.ContainsKey(hostId))
                    {
                        throw new SoftwareManagerInvalidHostIDException(String.Format("Unknown host id: {0}", hostId.ToString()));
                    }
                }
                foreach (Guid hostId in hostIDs)
                {
                    List<RuntimeContext> taskList;

                    // If a List was returned, all tasks in the list should be stopped
                    if (_hostTasksList.TryGetValue(hostId, out taskList))
                    {
                        foreach (RuntimeContext task in taskList)
                        {
                            // This only asks the context to stop; it leaves the list when its
                            // completion event fires and the handler removes it.
                            task.Stop();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Stops all the repository tasks.
        /// </summary>
        public virtual void StopRepositoryTasks()
        {
            lock (_lock)
            {
                Dictionary<Guid, VideoOS.SoftwareManager.Core.Repository.Repository> repositoriesDictionary = Repositories;
                Guid[] repositoryIDs = new Guid[repositoriesDictionary.Count];
                // A snapshot of every known repository id, passed on to the overload that stops
                // their tasks.
                repositoriesDictionary.Keys.CopyTo(repositoryIDs, 0);
                StopRepositoryTasks(repositoryIDs);
            }
        }

        /// <summary>
        /// Stops the repository tasks originating from the specified repositories.
        /// </summary>
        /// <param name="repositoryIDs">The repository Ids.</param>
        public virtual void StopRepositoryTasks(Guid[] repositoryIDs)
        {
            if (_manager == null)
            {
                throw new SoftwareManagerInvalidParametersException("Manager set in constructor is null");
            }
            lock (_lock)
            {
                Dictionary<Guid, VideoOS.SoftwareManager.Core.Repository.Repository> repositories = Repositories;
                foreach (Guid repositoryId in repositoryIDs)
                {
                    if (!repositories.ContainsKey(repositoryId))
                    {
                        // Thrown before any task is stopped, since all ids are checked first.
                        throw new SoftwareManagerInvalidRepositoryIDException(String.Format("Unknown repository id: {0}", repositoryId.ToString()));
                    }
                }
                foreach (Guid repositoryId in repositoryIDs)
                {
                    List<RuntimeContext> taskList;

                    // If a List was returned, all tasks in the list should be stopped
                    if (_repositoryTasksList.TryGetValue(repositoryId, out taskList))
                    {
                        // Stopping does not remove the context;
                        // RepositoryRuntimeContextCompleteEvent removes it when completion is
                        // reported.
                        foreach (RuntimeContext task in taskList)
                        {
                            task.Stop();
                        }
                    }
                }
            }
        }

        #endregion
        #region Public method



        /// <summary>
        /// Tests the specified hosts.
        /// </summary>
        /// <param name="hostIDs">The hosts ids to test.</param>
        public virtual void TestHosts(ObservableHost[] hostIDs)
        {
            if (_manager == null)
            {
                throw new SoftwareManagerInvalidParametersException("Manager set in constructor is null");
            }

            lock (_lock)
            {
                Dictionary<Guid, Host.Host> hosts = Hosts;
                foreach (ObservableHost host in hostIDs)
                {
                    // All ids are checked first, so an unknown id starts no tests at all.
                    if (!hosts.ContainsKey(host.HostID))
                    {
                        throw new SoftwareManagerInvalidHostIDException(String.Format("Unknown host id: {0}", host.HostID.ToString()));
                    }
                }

                // ObservableHost contains the host id, and list of observers for the test task
                foreach (ObservableHost observableHost in hostIDs)
                {
                    // Each call builds a new test task through the host's HostImp, so testing one
                    // host twice runs two contexts under the same key.
                    Task.Task task = hosts[observableHost.HostID].GetTest();

                    // Attach observers to task
                    foreach (Observer.Observer observer in observableHost.Observers)
                    {
                        task.AttachObserver(observer);
                    }

                    List<RuntimeContext> taskList;
                    // The list for a host is created on first use and shared by later tests of the
                    // same host.
                    if (!_hostTasksList.TryGetValue(observableHost.HostID, out taskList))
                    {
                        taskList = new List<RuntimeContext>();
                        _hostTasksList.Add(observableHost.HostID, taskList);

                    }
                    RuntimeContext runtime = new RuntimeContext(observableHost.HostID, task);
                    // The handler is attached and the context listed before Start, so a task that
                    // completes at once still finds its entry and gets removed.
                    runtime.RuntimeContextCompleteEvent += new RuntimeContextCompleteEventHandler(HostRuntimeContextCompleteEvent);
                    taskList.Add(runtime);
                    runtime.Start();
                }

            }
        }

        /// <summary>
        /// Test the specified repositories.
        /// </summary>
        /// <param name="repositoryIDs">The repositories</param>
        public virtual void TestRepositories(ObservableRepository[] repositoryIDs)
        {
            if (_manager == null)
            {
                throw new SoftwareManagerInvalidParametersException("Manager set in constructor is null");
            }

            lock (_lock)
            {
                Dictionary<Guid, VideoOS.SoftwareManager.Core.Repository.Repository> repositories = Repositories;
                foreach (ObservableRepository repository in repositoryIDs)
                {
                    if (!repositories.ContainsKey(repository.RepositoryID))
                    {
                        throw new SoftwareManagerInvalidRepositoryIDException(String.Format("Unknown repository id: {0}", repository.RepositoryID.ToString()));
                    }
                }

                // ObservableRepository contains the repository Id with an array of Observers to use on task
                foreach (ObservableRepository observableRepository in repositoryIDs)
                {
                    // A repository is tested by running its browser's package-listing task.
                    Task.Task task = repositories[observableRepository.RepositoryID].Browser.GetPackages();

                    // Attach observers to task
                    foreach (Observer.Observer observer in observableRepository.Observers)
                    {
                        task.AttachObserver(observer);
                    }

                    List<RuntimeContext> taskList;
                    if (!_repositoryTasksList.TryGetValue(observableRepository.RepositoryID, out taskList))
                    {
                        taskList = new List<RuntimeContext>();
                        _repositoryTasksList.Add(observableRepository.RepositoryID, taskList);

                    }
                    RuntimeContext runtime = new RuntimeContext(observableRepository.RepositoryID, task);
                    runtime.RuntimeContextCompleteEvent += new RuntimeContextCompleteEventHandler(RepositoryRuntimeContextCompleteEvent);
                    // Added before Start for the same reason as for hosts: an early completion
                    // must find the context in the list.
                    taskList.Add(runtime);
                    runtime.Start();
                }

            }
        }
        #endregion

        #region Public method

        /// <summary>
        /// Returns once all tasks are completed.
        /// </summary>
        /// <remarks>This is a utility API to wait for all tasks to completed.</remarks>
        public virtual void WaitForAllTasks()
        {
            // Timeout.Infinite is -1, which the overload maps to DateTime.MaxValue so the wait
            // never ends before the tasks do.
            WaitForAllTasks(Timeout.Infinite);
        }

        /// <summary>
        /// Returns when all tasks are completed or when the timeout timer expires.
        /// </summary>
        /// <param name="millisecondsTimeout">The millisecondsTimeout.</param>
        public virtual void WaitForAllTasks(int millisecondsTimeout)
        {
            // Only -1 (Timeout.Infinite) is allowed among negative values; zero is allowed and
            // returns at once, because the loop condition is already false.
            if (millisecondsTimeout < -1)
            {
                throw new ArgumentOutOfRangeException("The value of millisecondsTimeout is negative and is not equal to Timeout.Infinite in milliseconds.");
            }
            DateTime timeoutEnd;
            if (millisecondsTimeout == Timeout.Infinite)
            {
                timeoutEnd = DateTime.MaxValue;
            }
            else
            {
                // For example, 5000 sets the deadline five seconds after the current local time.
                timeoutEnd = DateTime.Now.AddMilliseconds(millisecondsTimeout);
            }
            // The state is polled every 100 ms. With a 250 ms timeout, checks happen at about 0,
            // 100 and 200 ms and the loop ends near 300 ms. It returns quietly on timeout, so the
            // caller cannot tell a timeout from completion.
            while (DateTime.Now.CompareTo(timeoutEnd) < 0)
            {
                if (!IsTasksRunning())
                {
                    break;
                }
                System.Threading.Thread.Sleep(100);
            }
        }
        #endregion


    }
}
