/*
 * Base for product-specific tray controllers: it creates the hidden TrayControllerCommon form, a
 * WCF client proxy of type T and the shared menu items, and wires them together. The order of the
 * constructor matters. The client must exist before InitService receives its ServerConnectionState
 * delegate. BuildMenuItemsInternal fills the menu-item properties before the abstract
 * BuildMenuItems picks and orders them for InitMenuItems. Service restarts detected by the form
 * reach the virtual OnServiceRestarted.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using VideoOS.Mobile.TrayController.Common.MenuItemDefinitions;
using static VideoOS.Mobile.TrayIconComm.TrayComm;
using VideoOS.Mobile.TrayController.Common.Interfaces;
using VideoOS.Mobile.TrayController.Common.ElevatedActions;
using static VideoOS.Mobile.Utilities.LoginCheck;

namespace VideoOS.Mobile.TrayController.Common
{
    public abstract class TrayControllerInitBase<T> where T : class, ITrayIconServiceBase
    {
        public ServiceProxy<T> WcfClient { get; }
        public string FullServiceName { get; }
        public IResourceProvider ResourceProvider { get; }
        private readonly TrayControllerCommon _mainForm;
        private readonly bool _useServerConfigurator;

        public Form GetMainForm => _mainForm;

        /// <summary>
        /// Same as the main constructor with the server configurator option turned off.
        /// </summary>
        protected TrayControllerInitBase(string[] args, IResourceProvider iResourceProvider, string fullServiceName,
            Func<ServiceProxy<T>> wcfClientFactory, string lang)
            :this(args,iResourceProvider,fullServiceName, false, wcfClientFactory, lang)
        {}

        protected TrayControllerInitBase(string[] args, IResourceProvider iResourceProvider, string fullServiceName,
            bool useServerConfigurator, Func<ServiceProxy<T>> wcfClientFactory, string lang)
        {
            ResourceProvider = iResourceProvider;
            FullServiceName = fullServiceName;
            _useServerConfigurator = useServerConfigurator;

            _mainForm = new TrayControllerCommon(args, ResourceProvider);
            // Hooked before any polling can start, so no restart event is missed.
            _mainForm.OnServiceRestarted += OnServiceRestarted;

            WcfClient = wcfClientFactory();

            // The form polls through this delegate, so each poll made while the service runs calls
            // WcfClient.ServerConnectionState.
            _mainForm.InitService(FullServiceName, new ServerConnectionState(WcfClient.ServerConnectionState));

            ElevatedAction.Init(
                FullServiceName,
                new ElevateProcessExecutor(ResourceProvider),
                lang);

            // BuildMenuItems runs from the base constructor, before a derived constructor's body.
            // Overrides can rely on these properties and on everything set above, but not on state
            // that the derived constructor assigns.
            BuildMenuItemsInternal();
            IEnumerable<IMenuItem> menuItems = BuildMenuItems();
            _mainForm.InitMenuItems(menuItems);
        }

        public StartServiceMenuItem StartServiceMenuItem { get; private set; }
        public StopServiceMenuItem StopServiceMenuItem { get; private set; }
        public RestartServiceMenuItem RestartServiceMenuItem { get; private set; }
        public SurveillanceServerMenuItem SurveillanceServerMenuItem { get; private set; }
        /// <summary>
        /// Called during construction by BuildMenuItemsInternal, so the same limit as for
        /// BuildMenuItems applies.
        /// </summary>
        public abstract IChangePortMenuItemResources GetChangePortMenuItemResources();
        public ChangePortMenuItem ChangePortMenuItem { get; private set; }
        public ServerConfiguratorMenuItem ServerConfiguratorMenuItem { get; private set; }
        public DailyLogActionMenuItem DailyLogActionMenuItem { get; private set; }
        public LogFolderActionMenuItem LogFolderActionMenuItem { get; private set; }

        public HelpActionMenuItem HelpActionMenuItem { get; private set; }
        public AboutMenuItem AboutMenuItem { get; private set; }

        private void BuildMenuItemsInternal()
        {
            StartServiceMenuItem = new StartServiceMenuItem(ResourceProvider.ShortServiceName);
            StopServiceMenuItem = new StopServiceMenuItem(ResourceProvider.ShortServiceName);
            RestartServiceMenuItem = new RestartServiceMenuItem(ResourceProvider.ShortServiceName);
            SurveillanceServerMenuItem = new SurveillanceServerMenuItem(ResourceProvider,
                url => WcfClient.ValidateLoginToVMS(url), _useServerConfigurator);
            ChangePortMenuItem = new ChangePortMenuItem(ResourceProvider, GetChangePortMenuItemResources());
            ServerConfiguratorMenuItem = new ServerConfiguratorMenuItem();
            DailyLogActionMenuItem =
                new DailyLogActionMenuItem(ResourceProvider, WcfClient.GetDailyLogFileName);
            LogFolderActionMenuItem =
                new LogFolderActionMenuItem(ResourceProvider, WcfClient.GetDailyLogDirectory);
            HelpActionMenuItem = new HelpActionMenuItem(ResourceProvider, HelpLink);
            AboutMenuItem = new AboutMenuItem(ResourceProvider,
                c => ResourceProvider.VersionStringTrayManagerAboutBox);
        }

        /// <summary>
        /// Empty by default; called after a poll sees the server go from Failure to Connected.
        /// </summary>
        public virtual void OnServiceRestarted(object sender, EventArgs eventArgs)
        {
        }

        public abstract IEnumerable<IMenuItem> BuildMenuItems();

        /// <summary>
        /// Never fails; the help link comes straight from the resources.
        /// </summary>
        private CommonReturnCode HelpLink(out string helpMessage)
        {
            helpMessage = ResourceProvider.CompanyLinkTrayManagerHelp;
            return CommonReturnCode.Ok;
        }
    }
}
