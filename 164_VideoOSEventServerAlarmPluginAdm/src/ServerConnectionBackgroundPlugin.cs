/*
 * A background plug-in, active only in the administration environment, that keeps
 * ConfigurationManager connected. Init subscribes to connection state changes and starts a
 * background thread that calls Connect and retries every five seconds until it succeeds or is
 * stopped. A later change to a disconnected state starts the thread again. Close unsubscribes,
 * stops the thread and then closes the ConfigurationManager.
 */
using System.Collections.Generic;
using System.Threading;
using VideoOS.EventServer.AlarmPlugin.Admin.Util;
using VideoOS.Platform;
using VideoOS.Platform.Background;
using VideoOS.Platform.ConfigurationItems;
using VideoOS.Platform.Login;
using System;
using VideoOS.Platform.UI;

namespace VideoOS.EventServer.AlarmPlugin.Admin
{
    /// <summary>
    /// Background plug-in to handle the connection between the Management Client and the Event Server
    /// </summary>
    class ServerConnectionBackgroundPlugin : BackgroundPlugin 
    {
        /// <summary>
        /// Written by both the calling thread and the connection thread. Volatile, so the loop sees
        /// a stop request.
        /// </summary>
        private volatile bool _running;
        private Thread _connectionThread;
        /// <summary>
        /// Makes the check-and-start in StartConntionThread and the stop sequence run one at a
        /// time, so a start while already running is ignored.
        /// </summary>
        private object _connectionThreadLock = new object();
        /// <summary>
        /// Seconds between attempts. The wait is slept in one-second steps, so a stop is noticed
        /// within about a second.
        /// </summary>
        private const int _waitTime = 5;

        /// <summary>
        /// A fixed Guid identifies this plug-in.
        /// </summary>
        public override Guid Id
        {
            get { return new Guid("61BE9A2F-C186-4D4B-85AA-0B1A40A7B948"); }
        }

        public override string Name
        {
            get { return "Event server connection background plug-in"; }
        }

        public override List<EnvironmentType> TargetEnvironments
        {
            get { return new List<EnvironmentType> { EnvironmentType.Administration }; }
        }

        public override void Init()
        {
            ConfigurationManager.Instance.ConnectionStateChanged += ConnectionStateChanged;
            StartConntionThread();
        }

        public override void Close()
        {
            ConfigurationManager.Instance.ConnectionStateChanged -= ConnectionStateChanged;
            StopConnectionThread();
            ConfigurationManager.Instance.Close();
        }

        #region Private methods

        private void StartConntionThread()
        {
            lock (_connectionThreadLock)
            {
                if (!_running)
                {
                    _running = true;
                    _connectionThread = new Thread(ConnectionThreadFunction);
                    _connectionThread.Name = "Event server connection thread";
                    _connectionThread.IsBackground = true;
                    _connectionThread.Start();
                }
            }
        }

        private void StopConnectionThread()
        {
            lock (_connectionThreadLock)
            {
                _running = false;
                // Waits up to 3000 ms for the loop to see the cleared flag before aborting the
                // thread.
                if (_connectionThread != null && !_connectionThread.Join(3000))
                {
                    _connectionThread.Abort();
                }
            }
        }

        private void ConnectionThreadFunction()
        {
            try
            {
                while (_running)
                {
                    if (ConfigurationManager.Instance.Connect())
                    {
                        // Clearing the flag on success lets a later disconnect start a new thread.
                        _running = false;
                        break;
                    } //keep trying until connection
                    for (int i = 0; i < _waitTime && _running; i++)
                    {
                        Thread.Sleep(1000);
                    }
                }
            }
            catch (ThreadAbortException)
            {
                _running = false;
            }
        }

        /// <summary>
        /// Only a disconnected state restarts the loop, and the start is a no-op while a thread is
        /// still running.
        /// </summary>
        private void ConnectionStateChanged(object sender, EventArgs e)
        {
            if (!ConfigurationManager.Instance.IsConnected)
            {
                StartConntionThread();
            }
        }

        #endregion
    }
}
