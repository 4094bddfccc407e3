/*
 * Builds each Web API controller by hand so its constructor can be given shared objects read from
 * the static Server.Instance and ServerConfig.Instance properties. Create compares the requested
 * type against a fixed set of controller types. Most controllers get only the recorder
 * communication manager, ConfigurationController also gets the web API config, and
 * RecorderRegistrationController gets the discovery timeout, discovery engine, config, token cache
 * and a logger.
 */
using System.Net.Http;
using System.Web.Http.Controllers;
using System.Web.Http.Dispatcher;

namespace VideoOS.Server.WebApi
{
    internal sealed class ControllerActivator : IHttpControllerActivator
    {
        #region IHttpControllerActivator Members

        /// <summary>
        /// Each call reads the shared objects afresh and returns a new controller, so a controller
        /// instance carries nothing from one request to the next.
        /// </summary>
        public IHttpController Create(
            HttpRequestMessage request,
            HttpControllerDescriptor controllerDescriptor,
            System.Type controllerType)
        {
            // Checks are exact type equality, so a subclass of a listed controller would not match
            // and would fall through to null.
            if (controllerType == typeof(DriverController))
            {
                return new DriverController(Server.Instance.RecorderCommManager);
            }
            if (controllerType == typeof(EventsCommandsController))
            {
                return new EventsCommandsController(Server.Instance.RecorderCommManager);
            }
            if (controllerType == typeof(ServerCommandsController))
            {
                return new ServerCommandsController(Server.Instance.RecorderCommManager);
            }
            if (controllerType == typeof(RuleCommandsController))
            {
                return new RuleCommandsController(Server.Instance.RecorderCommManager);
            }
            if (controllerType == typeof(DatabaseCommandsController))
            {
                return new DatabaseCommandsController(Server.Instance.RecorderCommManager);
            }
            if (controllerType == typeof(TaskController))
            {
                return new TaskController(Server.Instance.RecorderCommManager);
            }
            if (controllerType == typeof(RecorderController))
            {
                return new RecorderController(Server.Instance.RecorderCommManager);
            }
            if (controllerType == typeof(RecorderStatusCommandsController))
            {
                return new RecorderStatusCommandsController(Server.Instance.RecorderCommManager);
            }
            if (controllerType == typeof(HardwareCommandsController))
            {
                return new HardwareCommandsController(Server.Instance.RecorderCommManager);
            }
            if (controllerType == typeof(ResponseController))
            {
                return new ResponseController(Server.Instance.RecorderCommManager);
            }
            if (controllerType == typeof(SecurityTokenController))
            {
                return new SecurityTokenController(Server.Instance.RecorderCommManager);
            }
            // ConfigurationController needs the web API config to compute the retry delay it sends
            // when it answers with service unavailable.
            if (controllerType == typeof(ConfigurationController))
            {
                return new ConfigurationController(
                    Server.Instance.RecorderCommManager,
                    ServerConfig.Instance.WebApiConfig);
            }
            // The logger passed here is created under the category "RecorderCommManager".
            if (controllerType == typeof(RecorderRegistrationController))
            {
                return new RecorderRegistrationController(Server.Instance.RecorderCommManager,
                    ServerConfig.Instance.WebApiConfig.ServiceDiscoveryTimeout,
                    Server.Instance.DiscoveryEngine,
                    ServerConfig.Instance.WebApiConfig,
                    Server.Instance.ServerTokenCache,
                    Server.DebugLoggerFactory.CreateLogger("RecorderCommManager"));
            }

            // A controller type added to the project but not listed above gets null here instead
            // of an instance.
            return null;
        }

        #endregion
    }
}
