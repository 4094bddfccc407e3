/*
 * Autofac module that registers the client's application-level services so that components can
 * reach objects the application already owns. Load uses the four managers captured by the
 * constructor, either wrapped in adapters or registered as instances. Types marked SingleInstance
 * share one object per container, and the rest get a new object on each resolve. Load also
 * publishes the view locator as an application resource and pulls in the access control module and
 * ApplicationComponentsModule.
 */
using System;
using Autofac;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.RemoteClient.Application.Components.Search;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Data.Export.Validation;
using VideoOS.RemoteClient.Application.ExtensionPlugins.Audio;
using VideoOS.RemoteClient.Application.Managers;
using VideoOS.RemoteClient.Application.Managers.OptionManagers;
using VideoOS.RemoteClient.Application.Managers.TimeZone;
using VideoOS.RemoteClient.Application.PerformanceCounters;
using VideoOS.RemoteClient.Application.UI.Content.WorkspaceToolbar;
using VideoOS.RemoteClient.Application.Components;
using VideoOS.RemoteClient.Application.UI.Help;
using VideoOS.RemoteClient.Application.UI.Search;
using VideoOS.RemoteClient.Application.UI.Export.DataValidation;
using VideoOS.Common.SharedComponent;
using VideoOS.UI.Common.WPF.Toast.Data;
using VideoOS.UI.Common.WPF.Toast.UI;
using VideoOS.Shared.ServerAPI;
using VideoOS.UI.Common.Controllers;
using VideoOS.UI.Common.Managers;
using VideoOS.Utilities.Validation;
using IHelpManager = VideoOS.RemoteClient.Application.UI.Help.IHelpManager;

namespace VideoOS.RemoteClient.Application
{
    internal class ApplicationModule : Autofac.Module
    {
        [NotNull]
        private readonly IControllerManager _controllerManager;

        [NotNull]
        private readonly IPerformanceProbesManager _performanceProbesManager;

        [NotNull]
        private readonly IOptionManager _optionManager;

        [NotNull]
        private readonly TimeZoneManager _timeZoneManager;

        /// <summary>
        /// Each argument passes through NullCheck before it is stored, since Load uses all four.
        /// </summary>
        public ApplicationModule([NotNull] IControllerManager controllerManager, [NotNull] IPerformanceProbesManager performanceProbesManager, [NotNull] IOptionManager optionManager, [NotNull] TimeZoneManager timeZoneManager)
        {
            _controllerManager = controllerManager.NullCheck();
            _performanceProbesManager = performanceProbesManager.NullCheck();
            _optionManager = optionManager.NullCheck();
            _timeZoneManager = timeZoneManager.NullCheck();
        }

        protected override void Load(ContainerBuilder builder)
        {
            builder.RegisterType<DateTimeCore>().As<IDateTime>().SingleInstance();
            builder.RegisterType<SearchManager>().As<ISearchManager>().SingleInstance();
            // The search manager reads the server configuration of the moment each time it indexes.
            builder.Register<Func<IServerConfiguration>>(c =>
            {
                // The factory is resolved once, when the Func itself is resolved. Each call of the
                // returned Func then asks it for the configuration again, which is null while
                // SystemInformation is null.
                var serverConfigurationFactory = c.Resolve<IServerConfigurationFactory>();
                return () => serverConfigurationFactory.Create();
            });

            // The components (178's evidence lock manager) take the current server configuration itself.
            builder.Register(c => c.Resolve<IServerConfigurationFactory>().Create()).As<IServerConfiguration>();

            builder.RegisterType<DialogController>().As<IDialogController>().SingleInstance();

            // The dialogs find their views through the "TheViewLocator" resource; components add their views to it.
            var viewLocator = new ViewLocator();
            // Registered as an instance, so every IViewLocatorController resolve returns the same
            // object that sits in the resources.
            builder.RegisterInstance(viewLocator).As<IViewLocatorController>();
            // Application.Current is null when no WPF Application object exists; the view locator
            // then lives only in the container.
            if (System.Windows.Application.Current != null)
                System.Windows.Application.Current.Resources["TheViewLocator"] = viewLocator;
            // The access control add-on (266) registers its managers and option group and adds its views to the view locator.
            builder.RegisterModule(new global::VideoOS.RemoteClient.AccessControl.AccessControlModule(viewLocator));

            // OpticalMediaRecorderManager is read once, when Load runs, and not on each resolve.
            builder.RegisterInstance(new ExportDataValidatorOsHelpers(_controllerManager.ApplicationController.OpticalMediaRecorderManager)).As<IExportDataValidatorOsHelpers>();
            builder.RegisterType<ExportDataValidator>().As<IExportDataValidator>().SingleInstance();

            builder.RegisterModule<ApplicationComponentsModule>();
            // The cast makes RegisterInstance register the adapter under IOemResourceController
            // instead of its concrete type.
            builder.RegisterInstance((IOemResourceController)new Controllers.OemResourceController.OemResourceControllerAdapter(Controllers.OemResourceController.Instance));

            var configurationSearchAdapter = new ConfigurationSearchAdapter(_controllerManager.ApplicationController);
            // Both services resolve to this one instance.
            builder.RegisterInstance(configurationSearchAdapter).As<ISearchCategoryProvider>().As<ConfigurationSearchAdapter>();

            // Registered without SingleInstance, so each resolve builds a new
            // DefaultSearchProvider.
            builder.RegisterType<DefaultSearchProvider>().As<ISearchKeywordProvider>();

            // The lambda reads _controllerManager.ServerCommandController on every resolve, so
            // each adapter wraps the controller current at that moment.
            builder.Register(c => new Controllers.ServerCommandController.ServerCommandControllerAdapter(_controllerManager.ServerCommandController)).As<IServerCommandController>();


            // Its Create method backs both the Func and the IServerConfiguration registrations
            // above; order inside Load does not matter because Autofac resolves only after the
            // container is built.
            builder.RegisterInstance(new ServerConfigurationFactory(_controllerManager)).As<IServerConfigurationFactory>().SingleInstance();

            // Registered under its static type, IPerformanceProbesManager.
            builder.RegisterInstance(_performanceProbesManager);

            // The cast registers the adapter as ITimeZoneManager, wrapping the manager captured by
            // the constructor.
            builder.RegisterInstance((ITimeZoneManager)new TimeZoneManager.TimeZoneManagerAdapter(_timeZoneManager));

            builder.RegisterType<PrivacyMaskManager>().As<IPrivacyMaskManager>().SingleInstance();
            // AsSelf and the interface on one SingleInstance registration give the same proxy for
            // both services.
            builder.RegisterType<UI.Notification.NotificationControllerProxy>().AsSelf().As<VideoOS.UI.Common.Controllers.INotificationController>().SingleInstance();
            // Built while Load runs, and both the concrete type and the interface resolve to this
            // object.
            builder.RegisterInstance(new AudioPlayerController(_controllerManager)).As<AudioPlayerController>().As<IAudioPlayerController>();
            builder.RegisterType<OutgoingAudioRelayProxy>().As<IOutgoingAudioRelay>();

            builder.RegisterType<ToastManager>().As<IToastManager>().SingleInstance();
            builder.RegisterType<MessageViewModelFactory>().As<IMessageViewModelFactory>().SingleInstance();
            builder.RegisterType<ToastsViewModel>().SingleInstance();

            // This IHelpManager is the UI.Help one named by the alias at the top; the factory runs
            // once, on first resolve.
            builder.Register<IHelpManager>(ctx => Common.HelpManager.HelpManagerClassFactory.Create()).SingleInstance();
            // The components' help requests (175's IHelpManager: 178's evidence lock manager) go to the application controller.
            builder.RegisterType<Managers.HelpManager>().As<global::VideoOS.UI.Common.Managers.IHelpManager>();

            // Registered as the single IMIPWorkspaceToolbarItemManagerFactory for the container.
            builder.RegisterType<DRARIVELWorkspaceToolbarItemManagerFactory>().As<IMIPWorkspaceToolbarItemManagerFactory>().SingleInstance();
        }
    }
}
