/*
 * Keeps the administration client trying to connect to the event server in the background. Init
 * subscribes to connection state changes and starts a retry thread that calls Connect about every
 * five seconds until it succeeds. A later disconnect starts the thread again. Close unsubscribes
 * first, so a state change during shutdown cannot restart the thread, then stops the thread and
 * closes the configuration manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Platform.Background;
using VideoOS.Platform;
using VideoOS.Event.PlatformPlugin.Shared;
using System.Threading;

namespace VideoOS.Event.PlatformPlugin.Admin
{
    class ServerConnectionBackgroundPlugin : BackgroundPlugin
    {
        /// <summary>
        /// Seconds between connection attempts. They are slept in one-second steps so a stop is
        /// noticed within about a second.
        /// </summary>
        const int _waitTime = 5;
        private volatile bool _running;
        Thread _connectionThread;
        private object _connectionThreadLock = new object();

        public override Guid Id
        {
            get { return new Guid("61BE9A2F-C186-4D4B-85AA-0B1A40A7B948"); }
        }

        public override string Name
        {
            get { return @"Event server connection background plug-in"; }
        }

        public override List<EnvironmentType> TargetEnvironments
        {
            get { return new List<EnvironmentType>(new EnvironmentType[] { EnvironmentType.Administration }); }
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

        /// <summary>
        /// Starts a thread only when none is running, so repeated disconnect notifications do not
        /// stack threads.
        /// </summary>
        private void StartConntionThread()
        {
            lock (_connectionThreadLock)
                if (!_running)
                {
                    _running = true;
                    _connectionThread = new Thread(ConnectionThreadFunction);
                    _connectionThread.Name = "Event server connection thread";
                    _connectionThread.IsBackground = true;
                    _connectionThread.Start();
                }
        }

        /// <summary>
        /// Clears the flag and gives the thread three seconds to finish its current step before
        /// aborting it.
        /// </summary>
        private void StopConnectionThread()
        {
            lock (_connectionThreadLock)
            {
                _running = false;
                if (_connectionThread != null && !_connectionThread.Join(3000))
                    _connectionThread.Abort();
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
                    }

                    for (int i = 0; i < _waitTime && _running; i++)
                        Thread.Sleep(1000);
                }
            }
            catch (ThreadAbortException)
            {
                _running = false;
            }
        }

        private void ConnectionStateChanged(object sender, EventArgs e)
        {
            if (!ConfigurationManager.Instance.IsConnected)
                StartConntionThread();
        }
    }
}
