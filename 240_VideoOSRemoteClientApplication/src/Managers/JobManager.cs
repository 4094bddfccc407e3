using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Managers.AutomaticRestart;
using VideoOS.RemoteClient.Application.Data.AccessControl.EventExport;
using AutoResetEvent = System.Threading.AutoResetEvent;

namespace VideoOS.RemoteClient.Application.Managers{

    /// <summary>
    /// Class for handling the queue of jobs.
    /// </summary>
    public class JobManager : IPreventsLogout, IDisposable
    {
        /// <summary>
        /// Set and cleared only by the worker thread, and null while it is idle.
        /// </summary>
        private IJob _currentJob;
        private AutoResetEvent _resetEvent = new AutoResetEvent(false);
        private List<IJob> _pendingJobs = new List<IJob>();
        private Thread _thread;
        private volatile bool _running;
        private object _pendingJobsLockObject = new object();

        /// <summary>
        /// Creates an instance of the <see cref="JobManager"/> class.
        /// </summary>
        public JobManager()
        {
        }

        /// <summary>
        /// Event that indicates that the state of <see cref="PreventsLogout"/> has changed.
        /// </summary>
        public event EventHandler<PreventsLogoutStateChangedEventArgs> PreventsLogoutStateChanged;

        /// <summary>
        /// Dispose corresponding objects.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Collects the objects to be disposed.
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                Stop();

                if (_resetEvent != null)
                {
                    _resetEvent.Dispose();
                    _resetEvent = null;
                }
            }
        }

        /// <summary>
        /// Puts a job pending for execution.
        /// </summary>
        /// <param name="job"></param>
        public void AddJob(IJob job)
        {
            lock (_pendingJobsLockObject)
            {
                // The state is compared before and after, so the event fires only on a real
                // change. It is raised while the lock is held, so handlers run inside it.
                bool preventLogoutState1 = PreventsLogout;

                // A job cancelled while still pending removes itself from the queue through this
                // handler.
                job.Cancelled += job_Cancelled;
                _pendingJobs.Add(job);
                Application.ControllerManager.ClientMessageController.AddMessage(job.CreateClientMessage());

                bool preventLogoutState2 = PreventsLogout;
                if (preventLogoutState1 != preventLogoutState2)
                {
                    OnPreventsLogoutStateChanged(new PreventsLogoutStateChangedEventArgs(preventLogoutState2));
                }
            }
            _resetEvent.Set(); //for some reason Set can't be put inside the lock - there is a chace for a stuck thread.
        }

        /// <summary>
        /// Stop the running thread and empty the pending list of jobs.
        /// </summary>
        public void Stop()
        {
            // Does nothing unless Start ran; a second call is a no-op.
            if (_running)
            {
                bool preventLogoutState1 = false;
                lock (_pendingJobsLockObject)
                {
                    preventLogoutState1 = PreventsLogout;

                    _pendingJobs.Clear();
                    if (preventLogoutState1)
                    {
                        OnPreventsLogoutStateChanged(new PreventsLogoutStateChangedEventArgs(false));
                    }
                }
                // Cleared before the event is set, so the woken worker leaves its loop.
                _running = false;

                // Copied to a local because the worker may set the field to null between the check
                // and the call.
                var job = _currentJob;
                if (job != null)
                {
                    job.Cancel();
                }

                _resetEvent.Set();
                // Waits at most 5 s. The thread is a background thread, so a job still running
                // does not keep the process alive.
                _thread.Join(5000);
            }
        }

        /// <summary>
        /// Calls for the <see cref="StartThread"/>.
        /// </summary>
        public void Start()
        {
            StartThread();
        }

        /// <summary>
        ///  Starts a new thread dedicated to the execution of <see cref="TaskThread"/>.
        /// </summary>
        private void StartThread()
        {
            _thread = new Thread(TaskThread);
            // Jobs format text with the starting thread's cultures.
            _thread.CurrentCulture = Thread.CurrentThread.CurrentCulture;
            _thread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
            _thread.IsBackground = true;
            _thread.Name = "Job Manager";
            _running = true; 
            _thread.Start();
        }

        /// <summary>
        /// Waits for one second or for <see cref="JobManager"/> being signaled to check the next job that awaits for execution.
        /// </summary>
        private void TaskThread()
        {
            while (_running)
            {
                lock (_pendingJobsLockObject)
                {
                    // Jobs run first in, first out. They execute outside the lock so AddJob and
                    // Stop are not blocked by a long job.
                    if (_pendingJobs.Count > 0)
                    {
                        _currentJob = _pendingJobs[0];
                        _pendingJobs.Remove(_currentJob);
                    }
                    else
                    {
                        _currentJob = null;
                    }
                }

                if (_currentJob != null)
                {
                    bool preventLogoutState1 = PreventsLogout;

                    _currentJob.Execute();
                    // A job cancelled while executing is no longer pending, so job_Cancelled finds
                    // nothing to remove.
                    _currentJob.Cancelled -= job_Cancelled;
                    _currentJob = null;

                    bool preventLogoutState2 = PreventsLogout;
                    if (preventLogoutState1 != preventLogoutState2)
                    {
                        OnPreventsLogoutStateChanged(new PreventsLogoutStateChangedEventArgs(preventLogoutState2));
                    }
                }
                else
                {
                    // Wakes after 1 s at the latest, or earlier when AddJob or Stop signals.
                    _resetEvent.WaitOne(1000);
                }
            }
        }

        /// <summary>
        /// Removes a pending job that was cancelled before it started. The loop breaks right after
        /// Remove, because changing the list while enumerating it throws.
        /// </summary>
        private void job_Cancelled(object sender, EventArgs e)
        {
            IJob job = sender as IJob;

            lock (_pendingJobsLockObject)
            {
                foreach (IJob jobPending in _pendingJobs)
                {
                    if (jobPending.Equals(job))
                    {
                        job.Cancelled -= job_Cancelled;
                        _pendingJobs.Remove(job);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Raises the event <see cref="PreventsLogoutStateChanged"/>.
        /// </summary>
        /// <param name="e">The event arguments object.</param>
        protected virtual void OnPreventsLogoutStateChanged(PreventsLogoutStateChangedEventArgs e)
        {
            EventHandler<PreventsLogoutStateChangedEventArgs> handler = PreventsLogoutStateChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <inheritdoc/>
        public bool PreventsLogout
        {
            get 
            {
                lock (_pendingJobsLockObject)
                {
                    if (_currentJob != null && _currentJob.PreventsApplicationRestart)
                        return true;
                    foreach (var job in _pendingJobs)
                    {
                        if (job.PreventsApplicationRestart)
                            return true;
                    }
                    return false;
                }
            }
        }
    }
}
