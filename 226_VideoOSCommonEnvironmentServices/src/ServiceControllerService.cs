/*
 * Wraps a Windows ServiceController behind IServiceControllerService, forwarding status queries,
 * start, stop and waiting to it. An instance either creates its controller from a service name or
 * adopts one passed in, and disposes it in both cases. Dependent services are wrapped on first
 * access and cached, so later reads return the same array and wrappers without querying again.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.ServiceProcess;
using System.Runtime.Versioning;
using System.Linq;

namespace VideoOS.Common.EnvironmentServices
{
    [SupportedOSPlatform("Windows")]
    public class ServiceControllerService : IServiceControllerService, IDisposable
    {
        ServiceController _serviceController;
        bool _disposed;
        private IServiceControllerService[] _dependentServices;

        public ServiceControllerService(string serviceName)
        {
            _serviceController = new ServiceController(serviceName);
        }

        public ServiceControllerService(ServiceController serviceController)
        {
            _serviceController = serviceController;
        }

        public string ServiceName
        {
            get => _serviceController.ServiceName;
            // Setting the name makes the same controller refer to another service.
            set => _serviceController.ServiceName = value;
        }

        public ServiceControllerStatus Status => _serviceController.Status;

        public void Start()
        {
            _serviceController.Start();
        }

        public bool CanStop => _serviceController.CanStop;

        public void Stop()
        {
            _serviceController.Stop();
        }

        /// <summary>
        /// ??= fills the cache on the first read only; each dependent ServiceController gets its
        /// own wrapper.
        /// </summary>
        public IServiceControllerService[] DependentServices => _dependentServices ??= _serviceController.DependentServices.Select(x => new ServiceControllerService(x)).ToArray();
        

        public void WaitForStatus(ServiceControllerStatus desiredStatus, TimeSpan timeout)
        {
            // Blocks until the service reaches the status; when the timeout expires first,
            // System.ServiceProcess.TimeoutException is thrown.
            _serviceController.WaitForStatus(desiredStatus, timeout);
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the disposing path releases the controller. The flag keeps a second Dispose from
        /// releasing it again, and a null controller, possible through the second constructor, is
        /// skipped.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                if ((!_disposed)&&(_serviceController!=null))
                {
                    _serviceController.Dispose();
                }
            }
            _disposed = true;
        }
    }
}
