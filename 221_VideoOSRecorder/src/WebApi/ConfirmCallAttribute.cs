using System;
using System.Web.Http.Controllers;
using System.Web.Http.Filters;
using VideoOS.Common.Integration;

namespace VideoOS.Recorder.WebApi
{
    /// <summary>
    /// This attribute allows to flag a function as something that should trigger confirmation of communication to service discovery engine.
    /// In this way a calling web application can notify the engine which services are working as expected and which are not.
    /// </summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
    public sealed class ConfirmCallAttribute : ActionFilterAttribute
    {
        /// <summary>
        /// Both fields are set only in the constructor and checked there, so OnActionExecuting can
        /// rely on them being non-null and non-empty.
        /// </summary>
        private IServiceDiscoveryEngine _discoveryEngine;
        private Guid _serviceId;
        /// <summary>
        /// id of service as registered with the engine
        /// </summary>
        public Guid ServiceId
        {
            get => _serviceId;
            private set => _serviceId = value;
        }

        /// <summary>
        /// Reference to the service discovery engine, so that the attributed function can perform notification that the service works as expected.
        /// </summary>
        public IServiceDiscoveryEngine DiscoveryEngine
        {
            get => _discoveryEngine;
            private set => _discoveryEngine = value;
        }

        /// <summary>
        /// Constructor - give a reference to the service discovery engine, so that the attributed function can perform notification that the service works as expected.
        /// </summary>
        /// <param name="discoveryEngine"></param>
        /// <param name="serviceId"></param>
        public ConfirmCallAttribute(IServiceDiscoveryEngine discoveryEngine, Guid serviceId)
        {
            if (discoveryEngine == null)
            {
                throw new ArgumentNullException("discoveryEngine");
            }

            // An empty id is rejected because the engine would have no registered service to
            // confirm.
            if (serviceId == Guid.Empty)
            {
                throw new ArgumentException("serviceId cannot be empty in ConfirmCallAttributeFilter", "serviceId");
            }
            DiscoveryEngine = discoveryEngine;
            ServiceId = serviceId;
        }

        /// <summary>
        /// Callback when function is executing - notifies the engine that the service works as expected
        /// </summary>
        /// <param name="actionContext"></param>
        public override void OnActionExecuting(HttpActionContext actionContext)
        {
            if (actionContext == null)
            {
                throw new ArgumentNullException(nameof(actionContext));
            }

            // Called on every execution of the attributed action, so the engine sees each working
            // call.
            DiscoveryEngine.CommunicationConfirmed(ServiceId);
        }
    }
}
