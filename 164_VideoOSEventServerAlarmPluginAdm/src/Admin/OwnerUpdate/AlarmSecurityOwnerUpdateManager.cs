/*
 * Fetches every user on the local server from the alarm security client on a background thread and
 * passes them, or the failure, to the base class's updated event. Update aborts any running
 * worker, starts a new one, stores its managed thread id under a lock and then signals a
 * ManualResetEvent. The worker fetches the users, waits for that signal and then fires.
 * FireUpdatedEvent forwards only calls made on the stored thread, so results from replaced workers
 * are dropped. Close aborts the worker and resets the id to -1.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using VideoOS.EventServer.Communication.AlarmSecurity;
using VideoOS.Management.Common;
using VideoOS.Platform;

namespace VideoOS.EventServer.AlarmPlugin.Admin.Admin.OwnerUpdate
{
    using Configuration = VideoOS.Platform.Configuration;
    public class AlarmSecurityOwnerUpdateManager : OwnerUpdateManager
    {
        private Thread _currentWorkerThread = null;
        private object _currentWorkerThreadLock = new object();
        /// <summary>
        /// Id of the only thread whose results may be published; -1 means none, so no thread
        /// matches after Close.
        /// </summary>
        private volatile int _currentWorkerThreadId = -1;

        private AlarmSecurityClientManager _alarmSecurityClientManager;

        public AlarmSecurityOwnerUpdateManager(AlarmSecurityClientManager alarmSecurityClientManager)
        {
            _alarmSecurityClientManager = alarmSecurityClientManager;
        }

        private void UpdateOwnerThreadFunc(object obj)
        {
            // An abort from Update or Close lands in the empty ThreadAbortException handler, so an
            // aborted worker fires nothing.
            try
            {
                Tuple<Item[], ManualResetEvent> inputs = obj as Tuple<Item[], ManualResetEvent>;

                var users = GetAllUsersOnServer();

                // Blocks until Update has stored this thread's id, so the id check in
                // FireUpdatedEvent cannot run against a stale value.
                inputs.Item2.WaitOne();

                FireUpdatedEvent(users, null);
            }
            catch (ThreadAbortException)
            {
            }
            catch (Exception ex)
            {
                // Failures are reported with null users and go through the same thread check as
                // results.
                FireUpdatedEvent(null, ex);
            }
        }

        private List<Identity> GetAllUsersOnServer()
        {
            return new List<Identity>(_alarmSecurityClientManager.GetAlarmSecurityClient(Configuration.Instance.ServerFQID.ServerId).GetAllUsers());
        }

        protected override void FireUpdatedEvent(List<Identity> users, Exception error)
        {
            int currentWorkerThread = -1;
            lock (_currentWorkerThreadLock)
            {
                currentWorkerThread = _currentWorkerThreadId;
            }

            // Calls from any other thread, such as a worker replaced by a later Update, are
            // ignored.
            if (currentWorkerThread == Thread.CurrentThread.ManagedThreadId)
            {
                base.FireUpdatedEvent(users, error);
            }
        }

        public override void Close()
        {
            lock (_currentWorkerThreadLock)
            {
                if (_currentWorkerThread != null)
                {
                    _currentWorkerThread.Abort();
                    _currentWorkerThread = null;
                    _currentWorkerThreadId = -1;
                }
            }
        }

        public override void Update(Item[] items)
        {
            lock (_currentWorkerThreadLock)
            {
                if (_currentWorkerThread != null)
                {
                    _currentWorkerThread.Abort();
                }

                ManualResetEvent mre = new ManualResetEvent(false);
                _currentWorkerThread = new Thread(this.UpdateOwnerThreadFunc);
                _currentWorkerThread.IsBackground = true;
                _currentWorkerThread.Start(new Tuple<Item[], ManualResetEvent>(items, mre));
                _currentWorkerThreadId = _currentWorkerThread.ManagedThreadId;
                _currentWorkerThread.Name = string.Format("AlarmSecurityOwnerUpdateManagerWorkerThread_{0}", _currentWorkerThreadId);

                mre.Set();
            }
        }
    }
}
