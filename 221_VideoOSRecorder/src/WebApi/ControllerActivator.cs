/*
 * Builds the recorder's Web API controllers by comparing the requested controller type against a
 * fixed list and constructing the match with its dependency. Most controllers receive
 * Recorder.Instance.CommunicationManager, while RecorderStatusController receives
 * Recorder.Instance.ServiceId instead. The singleton is read on every Create call, so each
 * controller gets whatever the recorder holds at the time of the request.
 */
using System;
using System.Net.Http;
using System.Web.Http.Controllers;
using System.Web.Http.Dispatcher;

using VideoOS.Recorder.WebService.Shared;
using VideoOS.Recorder.WebService.Shared.Controllers.Hardware;
using VideoOS.Recorder.WebService.Shared.Controllers.RecorderStatus;

namespace VideoOS.Recorder.WebApi
{
    /// <summary>
    /// Activates controllers
    /// </summary>
    internal sealed class ControllerActivator : IHttpControllerActivator
    {
        /// <summary>
        /// Implementation of IHttpControllerActivator that produces a controller instance from the specified controller type.
        /// </summary>
        /// <param name="request">The HTTP request.</param><param name="controllerDescriptor">The HTTP controller descriptor.</param><param name="controllerType">The controller type.</param>
        /// <returns>
        /// The controller instance.
        /// </returns>
        public IHttpController Create(HttpRequestMessage request, HttpControllerDescriptor controllerDescriptor, Type controllerType)
        {
            // The checks use exact type equality, so a subclass of a listed controller matches no
            // branch.
            if (controllerType == typeof(EventsController))
            {
                return new EventsController(Recorder.Instance.CommunicationManager);
            }

            if (controllerType == typeof(PtzController))
            {
                return new PtzController(Recorder.Instance.CommunicationManager);
            }

            if (controllerType == typeof(HardwareController))
            {
                return new HardwareController(Recorder.Instance.CommunicationManager);
            }

            if (controllerType == typeof(ConfigurationController))
            {
                return new ConfigurationController(Recorder.Instance.CommunicationManager);
            }

            if (controllerType == typeof(ResponseController))
            {
                return new ResponseController(Recorder.Instance.CommunicationManager);
            }

            if (controllerType == typeof(RecorderController))
            {
                return new RecorderController(Recorder.Instance.CommunicationManager);
            }

            // This is the only controller that takes the service id rather than the communication
            // manager.
            if (controllerType == typeof(RecorderStatusController))
            {
                return new RecorderStatusController(Recorder.Instance.ServiceId);
            }

            if (controllerType == typeof(DatabaseController))
            {
                return new DatabaseController(Recorder.Instance.CommunicationManager);
            }


            // Any controller type not listed above yields null rather than a controller instance.
            return null;
        }
    }
}
