/*
 * Registers the access control client's services in an Autofac container and maps its view models
 * to their views. The client manager, aggregator, dialog manager and sound alert manager are built
 * at once and registered as ready instances, with the aggregator wired to that same client
 * manager. The other services are registered by type as single instances, so each resolves to one
 * shared object. AccessControlOptionGroup supplies the one setting this feature adds to the
 * options dialog.
 */
using Autofac;
using System.Collections.Generic;
using VideoOS.Common.SharedComponent.Options;
using VideoOS.EventServer.Communication.AccessControl;
using VideoOS.Platform;
using VideoOS.UI.Common.Controllers;
using VideoOS.UI.Common.Managers;
namespace VideoOS.RemoteClient.AccessControl
{
    public class AccessControlModule : Module
    {
        /// <summary>
        /// Receives the view-model-to-view mappings added at the end of Load; it comes from the
        /// constructor, not from the container being built.
        /// </summary>
        private readonly IViewLocatorController _viewLocatorController;

        public AccessControlModule(IViewLocatorController viewLocatorController)
        {
            _viewLocatorController = viewLocatorController;
        }

        // This where we can register our own components
        protected override void Load(ContainerBuilder builder)
        {
            var accessControlClientManager = new AccessControlClientManager();
            builder.RegisterInstance(accessControlClientManager);

            var accessControlAggregator = new AccessControlAggregator(accessControlClientManager);
            builder.RegisterInstance(accessControlAggregator);

            // One registration is exposed under two services with SingleInstance, so resolving the
            // class or IAccessControlManager gives the same object.
            builder
                .RegisterType<AccessControlManagerCore>()
                .As<AccessControlManagerCore>()
                .As<IAccessControlManager>()
                .SingleInstance();

            builder.RegisterType<AccessControlOptionGroup>()
                .Named<AccessControlOptionGroup>("AccessControlOptionGroup")
                .As<VideoOS.UI.Common.Managers.IOptionGroup>()
                .SingleInstance();

            builder
                .RegisterType<QuadaRo.AccessControlPluginDefinition>()
                .Named<QuadaRo.AccessControlPluginDefinition>("AccessControlPluginDefinition")
                .As<PluginDefinition>()
                .SingleInstance();

            // Likewise, the public and internal filter manager interfaces resolve to one shared
            // instance.
            builder
                .RegisterType<QuadaRo.WorkSpace.AccessEventFilterManager>()
                .As<IAccessEventFilterManager>()
                .As<QuadaRo.WorkSpace.IAccessEventFilterManagerInternal>()
                .SingleInstance();

            var commonDialogManager = new UI.Dialogs.CommonDialogManager();
            builder.RegisterInstance<ICommonDialogManager>(commonDialogManager);

            var soundAlertManager = new SoundAlertManager.SoundAlertManager();
            builder.RegisterInstance<SoundAlertManager.ISoundAlertManager>(soundAlertManager);

            //register Views for view locator
            _viewLocatorController.AddEntry(typeof(ViewModel.AccessRequestContentViewModel), typeof(UI.AccessRequestNotification));
            // Each entry tells the view locator which control to create when that tab's view model
            // is shown.
            _viewLocatorController.AddEntry(typeof(ViewModel.EventsTabViewModel), typeof(QuadaRo.WorkSpace.EventsTab.EventsTabUserControl));
            _viewLocatorController.AddEntry(typeof(ViewModel.UnitsTabViewModel), typeof(QuadaRo.WorkSpace.UnitsTab.UnitsTabUserControl));
            _viewLocatorController.AddEntry(typeof(ViewModel.CardholdersTabViewModel), typeof(QuadaRo.WorkSpace.CardholdersTab.CardholdersTabUserControl));
        }
    }

    /// <summary>
    /// Defines AccessControl options shown in the options dialog.
    /// </summary>
    class AccessControlOptionGroup : IOptionGroup
    {
        #region IOptionGroup
        OptionGroup IOptionGroup.Id
        {
            get
            {
                // Matrix is the same group that the access request notification's Options command
                // opens, so that command lands on this page.
                return OptionGroup.Matrix;
            }
        }

        string IOptionGroup.DisplayTitle
        {
            get
            {
                return Resources.Strings.ACCESS_CONTROL_OPTION_TITLE;
            }
        }

        int IOptionGroup.HelpId
        {
            get
            {
                return 35;
            }
        }

        IEnumerable<IOption> IOptionGroup.Items
        {
            get
            {
                // Exactly one option: a yes/no choice that defaults to Yes, with its two localized
                // labels given as Yes then No, saved under the SashForwardIdMapEnable id.
                return new IOption[] {
                    new EnumOption {
                        DefaultValue = OptionYesNo.Yes,
                        DisplayTitle = Resources.Strings.ACCESS_REQUEST_OPTION_TITLE,
                        LocalizedEnum = new [] {
                            Resources.Strings.OPTION_YES,
                            Resources.Strings.OPTION_NO,
                        },
                        Id = OptionId.SashForwardIdMapEnable
                    }
                };
            }
        }
        #endregion
    }
}
