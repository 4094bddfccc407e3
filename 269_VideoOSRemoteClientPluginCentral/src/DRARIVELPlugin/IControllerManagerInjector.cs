using VideoOS.RemoteClient.Application.Controllers;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.DRARIVELPlugin
{
    /// <summary>
    /// Lets a component receive the controller manager after it is constructed.
    /// </summary>
    internal interface IControllerManagerInjector
    {
        void Initialize(IControllerManager controllerManager);
    }
}
