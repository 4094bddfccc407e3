/*
 * Lets a component receive the controller manager through one Initialize call.
 */
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.DRARIVELPlugin
{
    internal interface IControllerManagerInjector
    {
        void Initialize(IControllerManager controllerManager);
    }
}
