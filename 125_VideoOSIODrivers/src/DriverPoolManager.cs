/*
 * Keeps a process-wide pool of DriverFrameworkProxy instances keyed by InstanceId, so hardware
 * that uses the same plugin driver name shares one driver process. GetOrCreate first prunes
 * disposed or dead proxies. It then reuses the first live proxy with a matching name that is not
 * maxed out; otherwise it starts a new process, stores that process's hardware limit and adds it
 * to the pool. TryDeleteProxy removes and disposes a proxy once it has no active hardware. Every
 * access to the dictionary happens under _lockDrivers.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.IO.Drivers
{
    /// <summary>
    /// GetOrCreate throws this when a new driver process cannot be started.
    /// </summary>
    [Serializable]
    public class DriverPoolException : Exception
    {
        public DriverPoolException() { }

        public DriverPoolException(string message) : base(message) { }

        public DriverPoolException(string message, Exception inner) : base(message, inner) { }

        protected DriverPoolException(
          System.Runtime.Serialization.SerializationInfo info,
          System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
    }

    /// <summary>
    /// Manages communication to ICP Framework Driver dlls, and how many driver/cameras they serve.
    /// Not thread safe among different DRARIVEL Framework Driver dlls,
    /// since each driver dll has its own instance of DriverPoolManager.
    /// </summary>
    static class DriverPoolManager
    {
        private static readonly Dictionary<Guid, DriverFrameworkProxy> _drivers = new Dictionary<Guid, DriverFrameworkProxy>();
        private static readonly object _lockDrivers = new object();

        internal static DriverFrameworkProxy GetOrCreate(string pluginDriverName, Uri uri)
        {
            DriverFrameworkProxy driverFrameworkProxy = null;
            lock (_lockDrivers)
            {
                // CleanupDriverPool takes _lockDrivers again; C# lock is reentrant on the same
                // thread, so this nesting does not deadlock.
                CleanupDriverPool();

                // CheckIfAlive runs again here because the proxies that remain were only checked
                // once during cleanup.
                var availableDriverFrameworkProxy = _drivers.Values.FirstOrDefault(s =>
                    !s.IsDisposed &&
                    s.PluginDriverName == pluginDriverName &&
                    !s.ProcessMaxedOut && s.CheckIfAlive());

                if (availableDriverFrameworkProxy != null)
                {
                    // The uri is recorded as pending on the shared proxy before that proxy is
                    // handed out.
                    availableDriverFrameworkProxy.AddPendingHardware(uri);
                    return availableDriverFrameworkProxy;
                }
                driverFrameworkProxy = new DriverFrameworkProxy();
                // When StartProcess returns false, control leaves the lock and reaches the
                // dispose-and-throw below.
                if (driverFrameworkProxy.StartProcess(pluginDriverName))
                {
                    driverFrameworkProxy.AddPendingHardware(uri);
                    var driverInformation = driverFrameworkProxy.GetPluginDriverInformation();
                    // The hardware limit reported by the plugin is stored on the proxy before the
                    // proxy enters the pool.
                    driverFrameworkProxy.MaxHardwarePerProcess = driverInformation.MaxHardwarePerProcess;
                    _drivers.Add(driverFrameworkProxy.InstanceId, driverFrameworkProxy);
                    return driverFrameworkProxy;
                }                
            }

            // The proxy that failed to start was never added to the pool, and it is disposed
            // outside the lock.
            driverFrameworkProxy.Dispose();
            throw new DriverPoolException("Unable to start driver process");
        }

        internal static void TryDeleteProxy(DriverFrameworkProxy driverFrameworkProxy)
        {
            bool dispose = false;
            lock (_lockDrivers)
            {
                // A proxy that still has active hardware stays in the pool, so the call does
                // nothing.
                if (!driverFrameworkProxy.HasActiveHardware)
                {
                    _drivers.Remove(driverFrameworkProxy.InstanceId);
                    dispose = true;
                }
            }
            if (dispose)
            {
                // Disposal happens after the lock is released, so other pool callers are not held
                // up by it.
                driverFrameworkProxy.Dispose();
            }
        }

        private static void CleanupDriverPool()
        {
            var proxyToDelete = new List<DriverFrameworkProxy>();
            lock (_lockDrivers)
            {
                foreach (var p in _drivers)
                {
                    var proxy = p.Value;
                    // Dead or disposed proxies are gathered first and removed in a second loop,
                    // because removing from a Dictionary during a foreach over it throws
                    // InvalidOperationException.
                    if (proxy.IsDisposed || !proxy.CheckIfAlive())
                        proxyToDelete.Add(proxy);
                }

                foreach (var proxy in proxyToDelete)
                {
                    _drivers.Remove(proxy.InstanceId);
                    // The IsDisposed check skips proxies that were already disposed.
                    if (!proxy.IsDisposed)
                        proxy.Dispose();
                }
			}
        }
    }
}
