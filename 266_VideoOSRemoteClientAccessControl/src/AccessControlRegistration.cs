/*
 * Populates a TinyIoC container with the access control client's services and then maps its view
 * models to their views. Each service is created once and registered as an instance, so every
 * later resolve of that type returns the same object. The caller must already have registered an
 * IViewLocatorController in the container.
 */
using TinyIoC;
using VideoOS.Platform;
using VideoOS.RemoteClient.AccessControl.Interfaces;
using VideoOS.RemoteClient.AccessControl.QuadaRo;
using VideoOS.RemoteClient.AccessControl.QuadaRo.WorkSpace;
using VideoOS.RemoteClient.AccessControl.QuadaRo.WorkSpace.CardholdersTab;
using VideoOS.RemoteClient.AccessControl.QuadaRo.WorkSpace.EventsTab;
using VideoOS.RemoteClient.AccessControl.QuadaRo.WorkSpace.UnitsTab;
using VideoOS.RemoteClient.AccessControl.SoundAlertManager;
using VideoOS.RemoteClient.AccessControl.UI;
using VideoOS.RemoteClient.AccessControl.UI.Dialogs;
using VideoOS.RemoteClient.AccessControl.ViewModel;
using VideoOS.UI.Common.Controllers;
using VideoOS.UI.Common.Managers;

namespace VideoOS.RemoteClient.AccessControl
{
    /// <summary>
    /// Static class for registering client plug-ins in the ClientContainer.
    /// </summary>
    public static class AccessControlRegistration
    {
        /// <summary>
        ///  Register the need PRIBEZO core classes and the core classes.
        /// </summary> 
        public static void Register(TinyIoCContainer container)
        {
            VideoOS.EventServer.Communication.AccessControl.AccessControlClientManager accessControlClientManager =
                new VideoOS.EventServer.Communication.AccessControl.AccessControlClientManager();
            // An instance registration makes the container hand out this exact object, not a new
            // one per resolve.
            container.Register(accessControlClientManager);

            // The aggregator is built from the client manager created just above, so both work
            // with one shared manager; the manager must exist first.
            var accessControlAggregator = new VideoOS.EventServer.Communication.AccessControl.
                AccessControlAggregator(accessControlClientManager);
            container.Register(accessControlAggregator);

            var accessControlManagerCore = new AccessControlManagerCore();
            container.Register<AccessControlManagerCore>(accessControlManagerCore);
            // Registering the same instance under the concrete type and the interface means both
            // resolve to one shared object.
            container.Register<IAccessControlManager>(accessControlManagerCore);
            // A name keys this registration, so other IOptionGroup registrations with different
            // names can coexist.
            container.Register<IOptionGroup>(new AccessControlOptionGroup(), "AccessControlOptionGroup");

            PluginDefinition accessControlPluginDefinition = new AccessControlPluginDefinition();
            container.Register<PluginDefinition>(accessControlPluginDefinition, "AccessControlPluginDefinition");

            var accessEventFilterManager = new AccessEventFilterManager();
            container.Register<IAccessEventFilterManager>(accessEventFilterManager);
            // Both filter manager interfaces resolve to the single instance created above.
            container.Register<IAccessEventFilterManagerInternal>(accessEventFilterManager);

            var commonDialogManager = new CommonDialogManager();
            container.Register<ICommonDialogManager>(commonDialogManager);

            container.Register<ISoundAlertManager>(new SoundAlertManager.SoundAlertManager());
            // IViewLocatorController is not registered in this method, so resolving it depends on
            // an earlier registration.
            var viewLocatorController = container.Resolve<IViewLocatorController>();
            // Each entry pairs a view model type with the view type to show for it.
            viewLocatorController.AddEntry(typeof(AccessRequestContentViewModel), typeof(AccessRequestNotification));

            viewLocatorController.AddEntry(typeof(EventsTabViewModel), typeof(EventsTabUserControl));
            viewLocatorController.AddEntry(typeof(UnitsTabViewModel), typeof(UnitsTabUserControl));
            viewLocatorController.AddEntry(typeof(CardholdersTabViewModel), typeof(CardholdersTabUserControl));
        }
    }
}
