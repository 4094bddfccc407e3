using System.ServiceProcess;

namespace VideoOS.Mobile.Helpers
{
    /// <summary>
    /// A Windows service as the tray controller's elevated actions start and stop it; tests and other hosts
    /// hand in their own.
    /// </summary>
    public interface IServiceController
    {
        bool CanStop { get; }

        void Start();

        void Stop();

        void WaitForStatus(ServiceControllerStatus desiredStatus);

        ServiceControllerStatus Status { get; }

        void Refresh();
    }

    /// <summary>The service control manager's service of the given name.</summary>
    public class WindowsServiceControllerWrapper : IServiceController
    {
        private readonly ServiceController _serviceController;

        public WindowsServiceControllerWrapper(string serviceName)
        {
            _serviceController = new ServiceController(serviceName);
        }

        public bool CanStop => _serviceController.CanStop;

        public void Start() => _serviceController.Start();

        public void Stop() => _serviceController.Stop();

        public void WaitForStatus(ServiceControllerStatus desiredStatus) => _serviceController.WaitForStatus(desiredStatus);

        public ServiceControllerStatus Status => _serviceController.Status;

        public void Refresh() => _serviceController.Refresh();
    }
}
