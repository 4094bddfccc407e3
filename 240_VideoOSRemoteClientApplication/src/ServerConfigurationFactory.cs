/*
 * Supplies the server configuration held by the application controller's SystemInformation. It
 * reads that configuration again on every Create call, so each caller gets whatever is current at
 * that moment.
 */
using VideoOS.Shared.ServerAPI;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application
{
    internal class ServerConfigurationFactory : IServerConfigurationFactory
    {
        [NotNull]
        private readonly IControllerManager _controllerManager;

        public ServerConfigurationFactory([NotNull] IControllerManager controllerManager)
        {
            _controllerManager = controllerManager.NullCheck();
        }

        public IServerConfiguration Create()
        {
            // Before SystemInformation is set there is no configuration, so callers get null and
            // must handle it.
            if (_controllerManager.ApplicationController.SystemInformation == null)
            {
                return null;
            }

            return _controllerManager.ApplicationController.SystemInformation.ServerConfiguration;
        }
    }
}
