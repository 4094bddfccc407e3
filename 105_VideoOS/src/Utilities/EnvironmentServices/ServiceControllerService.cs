using System;
using System.Linq;
using System.ServiceProcess;

namespace VideoOS.Utilities.EnvironmentServices
{
    /// <summary>
    /// Implements <see cref="IServiceControllerService"/> using <see cref="ServiceController"/> as inner service.
    /// </summary>
    [Obsolete("Use type from VideoOS.Common.EnvironmentServices package")]
    public class ServiceControllerService : IServiceControllerService, IDisposable
    {
        /// <summary>
        /// Owned by this wrapper and disposed with it, including when it was passed in through the
        /// constructor.
        /// </summary>
        private ServiceController _serviceController;
        private bool _disposed;

        /// <summary>
        /// Initializes a new instance of <see cref="ServiceControllerService"/> with a specific service name.
        /// </summary>
        public ServiceControllerService(string serviceName)
        {
            _serviceController = new ServiceController(serviceName);
        }

        /// <summary>
        /// Initializes a new instance of <see cref="ServiceControllerService"/> with a specific <see cref="ServiceController"/>.
        /// </summary>
        public ServiceControllerService(ServiceController serviceController)
        {
            // The controller passed in is not checked for null; later members will throw
            // NullReferenceException if it is null.
            _serviceController = serviceController;
        }

        /// <summary>
        /// Gets the abstracted name of the service this service controller is associated with.
        /// </summary>
        public string ServiceName
        {
            get { return _serviceController.ServiceName; }
            // Setting the name points the inner ServiceController at a different service.
            set { _serviceController.ServiceName = value; }
        }

        /// <summary>
        /// Gets the status of the service this service controller is associated with.
        /// </summary>
        public ServiceControllerStatus Status
        {
            // ServiceController caches Status until Refresh is called, and no Refresh is exposed
            // here, so repeated reads can return a stale value.
            get { return _serviceController.Status; }
        }

        /// <summary>
        /// Gets the services that depends on the service this service controller is associated with.
        /// </summary>
        public IServiceControllerService[] DependentServices
        {
            get
            {
                // Every read creates new wrappers that own their controllers, so the caller is
                // responsible for disposing them.
                var array = _serviceController.DependentServices.Select(x => new ServiceControllerService(x)).ToArray();
                return array;
            }
        }

        /// <summary>
        /// When implemented in a derived class, executes the command to start the service.
        /// </summary>
        public void Start()
        {
            _serviceController.Start();
        }

        /// <summary>
        /// Gets a value indicating whether the service can be stopped.
        /// </summary>
        public bool CanStop
        {
            get { return _serviceController.CanStop; }
        }

        /// <summary>
        /// When implemented in a derived class, executes the command to stop the service.
        /// </summary>
        public void Stop()
        {
            _serviceController.Stop();
        }

        /// <summary>
        /// Waits for the service to reach the specified status, or for the specified time interval to elapse.
        /// </summary>
        /// <param name="desiredStatus">The status to wait for.</param>
        /// <param name="timeout">A <see cref="TimeSpan"/> specifying the amount of time to wait for the service to reach the specified status.</param>
        public void WaitForStatus(ServiceControllerStatus desiredStatus, TimeSpan timeout)
        {
            // Throws System.ServiceProcess.TimeoutException if the status is not reached within
            // the timeout.
            _serviceController.WaitForStatus(desiredStatus, timeout);
        }

        /// <summary>
        /// Disposes the inner <see cref="ServiceController"/>.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            // The _disposed flag ensures the controller is disposed only once, even if Dispose is
            // called several times.
            if (disposing && !_disposed)
            {
                _serviceController?.Dispose();
            }

            _disposed = true;
        }
    }
}
