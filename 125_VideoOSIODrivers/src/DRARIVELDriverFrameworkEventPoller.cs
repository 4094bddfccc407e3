using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using VideoOS.IO.Drivers.DriverFrameworkShared;

namespace VideoOS.IO.Drivers
{
    /// <summary>
    /// Polls the worker process for driver events on a dedicated thread and hands each one to the
    /// parent hardware driver.
    /// </summary>
    internal class DRARIVELDriverFrameworkEventPoller
    {
        private Lazy<Thread> _listenerThread;
        private volatile bool _shuttingDown = false;
        private volatile Thread _activeThread;
        private readonly object _threadLock = new object();

        // True when this loop should end: a stop was asked, or a later Start made another thread current.
        private bool IsStopping => _shuttingDown || !ReferenceEquals(_activeThread, Thread.CurrentThread);

        private DRARIVELDriverFrameworkHardwareDriver _parent;
        private DriverFrameworkProxy driverFrameworkProxy => _parent.DriverFrameworkProxy;

        internal DRARIVELDriverFrameworkEventPoller(DRARIVELDriverFrameworkHardwareDriver parent)
        {
            _parent = parent;
        }

        internal void Start()
        {
            // A new Lazy is made on each Start, so a restart after Stop gets a fresh thread
            // instead of trying to restart one that has finished.
            lock (_threadLock)
            {
                _listenerThread = new Lazy<Thread>(() =>
                           new Thread(CommunicationThreadMainLoop)
                           {
                               Name = string.Format(CultureInfo.InvariantCulture, "ICPDriver listener thread for endpoint {0}", _parent.DriverProxyName)
                           });

                _activeThread = _listenerThread.Value;
                _shuttingDown = false;
                _activeThread.Start();
            }
        }

        internal void Stop()
        {
            // Stop does not join the thread. The loop notices the flag after the current fetch
            // returns, and any events in hand are dropped.
            _shuttingDown = true;
            // Async, allow the thread to finish on its own
        }

        private void CommunicationThreadMainLoop()
        {
            while (!IsStopping)
            {
                try
                {
                    // This call is expected to block until events arrive or a wait ends; an empty
                    // result just loops again.
                    var driverEvents = driverFrameworkProxy.FetchDriverEvents(_parent.SessionId);

                    // Do not emit events if we are shutting it down or nothing was read
                    if (IsStopping || driverEvents == null || !driverEvents.Any())
                        continue;

                    foreach (DriverEvent driverEvent in driverEvents)
                    {
                        if (IsStopping) // Do not emit events if we are shutting it down
                            break;

                        _parent.OnICPEvent(driverEvent);
                    }
                }
                catch (Exception)
                {
                    // On any error, the loop waits 3000 ms before retrying so a dead proxy is not
                    // hammered in a tight loop. During shutdown it exits right away instead.
                    if (!IsStopping)
                        Thread.Sleep(3000);// wait a bit before trying again.
                }
            }
            lock (_threadLock)
            {
                if (ReferenceEquals(_activeThread, Thread.CurrentThread))
                    _listenerThread = null;
            }
        }
    }
}
