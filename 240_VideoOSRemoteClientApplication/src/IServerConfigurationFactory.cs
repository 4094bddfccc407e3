using VideoOS.Shared.ServerAPI;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application
{
    /// <summary>
    /// Implemented by <see cref="ServerConfigurationFactory"/>.
    /// </summary>
    public interface IServerConfigurationFactory
    {
        IServerConfiguration Create();
    }
}
