using System;
using System.Linq;
using System.ServiceModel;
using System.ServiceProcess;
using VideoOS.Diagnostics.Logging;
using VideoOS.LogServer.WebService;

namespace VideoOS.LogServer
{
    /// <summary>
    /// The log server's Windows service: on start it builds its named communication objects (the
    /// WCF hosts) and opens those that should be started; on stop it closes them.
    /// </summary>
    internal class Service : ServiceBase
    {
        private readonly ILog _logger;
        private readonly Func<NamedCommunicationObject[]> _createServices;
        private NamedCommunicationObject[] _services = new NamedCommunicationObject[0];

        /// <summary>
        /// Raised with a text for the status window whenever a service starts or stops.
        /// </summary>
        public event EventHandler<ServiceStatusEventArgs> StatusChanged;

        public Service(ILog logger, Func<NamedCommunicationObject[]> createServices)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _createServices = createServices ?? throw new ArgumentNullException(nameof(createServices));
        }

        /// <summary>
        /// Starts the service outside the service control manager (the window mode).
        /// </summary>
        public void Start()
        {
            OnStart(new string[0]);
        }

        public void StartSingleService(string serviceName)
        {
            for (var i = 0; i < _services.Length; i++)
            {
                if (_services[i].ServiceName == serviceName && _services[i].Service.State != CommunicationState.Opened)
                {
                    _services[i].ShouldBeStarted = true;
                    // A closed host cannot open again: a new host serves the same instance, at the
                    // endpoints of the configuration or, where it has none, of the old host.
                    if (_services[i].Service.State != CommunicationState.Created && _services[i].Service is ServiceHost host)
                    {
                        var reopened = new ServiceHost(host.SingletonInstance);
                        if (reopened.Description.Endpoints.Count == 0)
                        {
                            foreach (var endpoint in host.Description.Endpoints)
                            {
                                reopened.Description.Endpoints.Add(endpoint);
                            }
                        }

                        _services[i].Service = reopened;
                    }

                    Open(_services[i]);
                }
            }
        }

        public void StopSingleService(string serviceName)
        {
            for (var i = 0; i < _services.Length; i++)
            {
                if (_services[i].ServiceName == serviceName)
                {
                    _services[i].ShouldBeStarted = false;
                    Close(_services[i]);
                }
            }
        }

        protected override void OnStart(string[] args)
        {
            OnStatusChanged("Starting");
            _services = _createServices();
            foreach (var service in _services.Where(s => s.ShouldBeStarted))
            {
                Open(service);
            }
        }

        protected override void OnStop()
        {
            foreach (var service in _services)
            {
                Close(service);
            }

            OnStatusChanged("Stopped");
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                OnStop();
            }

            base.Dispose(disposing);
        }

        private void Open(NamedCommunicationObject service)
        {
            if (service.Service is ServiceHost host && host.Description.Behaviors.Find<TaskOperationsBehavior>() == null)
            {
                host.Description.Behaviors.Add(new TaskOperationsBehavior());
            }

            service.Service.Open();
            _logger.LogInfo("{0} started", service.ServiceName);
            OnStatusChanged(service.ServiceName + " started");
        }

        private void Close(NamedCommunicationObject service)
        {
            if (service.Service.State != CommunicationState.Opened)
            {
                service.Service.Abort();
                return;
            }

            service.Service.Close();
            _logger.LogInfo("{0} stopped", service.ServiceName);
            OnStatusChanged(service.ServiceName + " stopped");
        }

        private void OnStatusChanged(string statusText)
        {
            StatusChanged?.Invoke(this, new ServiceStatusEventArgs(statusText));
        }
    }
}
