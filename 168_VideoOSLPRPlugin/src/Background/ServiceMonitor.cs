/*
 * Keeps a list of the LPR servers registered for the current site and raises ServiceChangeEvent
 * when that list changes. Init queues one poll on the thread pool at once. Each poll reads the
 * registry, updates the dictionary under _serviceLock and raises the event if an instance was
 * added or removed. It then restarts a one-shot 30-second timer while the monitor is running, so
 * polls never overlap. RegisteredServices hands out a copy taken under the same lock.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Threading;
using System.Timers;
using VideoOS.LPR.Common;
using VideoOS.Platform;
using VideoOS.Platform.Background;
using static VideoOS.Platform.Configuration;

namespace VideoOS.LPR.Plugin.Background
{
    public class ServiceMonitor : BackgroundPlugin, IServiceMonitor, IDisposable
    {
        public ServiceMonitor()
        {
        }

        public event EventHandler<ServiceChangeEventArgs> ServiceChangeEvent;
        public Collection<ServiceURIInfo> RegisteredServices
        {
            get
            {
                lock (_serviceLock)
                {
                    // Returns a copy, so callers can enumerate it while a poll changes the
                    // dictionary.
                    return new Collection<ServiceURIInfo>(new List<ServiceURIInfo>(_services.Values));
                }
            }
        }

        public override Guid Id => new Guid("D64DF687-7AA4-4263-BDE7-0A8D590BE8BF");

        public override string Name => "LPR Service Monitor";

        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
        public override List<EnvironmentType> TargetEnvironments => new List<EnvironmentType>(new EnvironmentType[] { EnvironmentType.SmartClient, EnvironmentType.Service });

        public override void Init()
        {
            _running = true;
            // Runs the first poll off the calling thread. That poll starts the timer, because
            // nothing else starts it.
            ThreadPool.QueueUserWorkItem(obj => OnTimerElapsed(null, null));
            _timer.Elapsed += OnTimerElapsed;
        }

        public override void Close()
        {
            _running = false;
            _timer.Elapsed -= OnTimerElapsed;
            // Stops a pending timer; a poll that is already running sees _running false and does
            // not restart it.
            _timer.Stop();
        }

        private void OnTimerElapsed(object sender, ElapsedEventArgs e)
        {
            // A thread's name can be set only once, and thread-pool threads may already have one,
            // so only unnamed threads are named.
            if (Thread.CurrentThread.Name == null)
                Thread.CurrentThread.Name = "LPR Service Monitor";

            List<ServiceURIInfo> serviceUriInfoList = null;
            try
            {
                serviceUriInfoList = VideoOS.Platform.Configuration.Instance.GetRegisteredServiceUriInfo(Constants.LPRServerServiceType, EnvironmentManager.Instance.CurrentSite.ServerId) ?? new List<ServiceURIInfo>();

                bool fireServicesChanged;
                lock (_serviceLock)
                {
                    int countBefore = _services.Count;
                    // Starts with every known instance, and each one still registered is struck
                    // off, so what remains has been unregistered. An instance already known keeps
                    // its stored entry even if the registry now returns different URIs for it.
                    HashSet<Guid> removals = new HashSet<Guid>(_services.Keys);
                    foreach (ServiceURIInfo serviceUriInfo in serviceUriInfoList)
                    {
                        if (removals.Contains(serviceUriInfo.Instance))
                            removals.Remove(serviceUriInfo.Instance);
                        else
                            _services.Add(serviceUriInfo.Instance, serviceUriInfo);
                    }

                    foreach (Guid instance in removals)
                    {
                        _services.Remove(instance);
                    }

                    // Example: known {A, B}, registry returns {B, C}. C is added and A removed;
                    // the count stays 2, but the one removal fires the event. Additions alone show
                    // up as a higher count.
                    fireServicesChanged = removals.Count > 0 || !(countBefore == _services.Count);
                }

                if (fireServicesChanged && ServiceChangeEvent != null)
                    ServiceChangeEvent(this, new ServiceChangeEventArgs(new Collection<ServiceURIInfo>(new List<ServiceURIInfo>(_services.Values))));
            }
            catch (CommunicationDRARIVELException commEx)
            {
                EnvironmentManager.Instance.Log(true, "LPR.ServiceMonitor", string.Format(CultureInfo.InvariantCulture, "Failed to get registered LPR service {0}. Exception: {1}", EnvironmentManager.Instance.CurrentSite.ServerId, commEx.Message));
            }

            // Restarting here, after the work is done, leaves 30 seconds between the end of one
            // poll and the start of the next. Exceptions other than CommunicationDRARIVELException
            // escape before this point and skip the restart.
            if (_running)
                _timer.Start();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                _timer.Dispose();
            }
        }

        private Dictionary<Guid, ServiceURIInfo> _services = new Dictionary<Guid, ServiceURIInfo>();
        private object _serviceLock = new object();
        /// <summary>
        /// AutoReset false makes the timer fire once per Start.
        /// </summary>
        private System.Timers.Timer _timer = new System.Timers.Timer(30000) { AutoReset = false };
        private volatile bool _running;
    }
}
