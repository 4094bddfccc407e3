/*
 * Builds and owns the main window's controllers, exposes them as properties, and forwards login,
 * logout and disposal to the ones that need them. The constructor creates them in dependency
 * order. Several receive a reference to this manager before it is fully built. The multi-window
 * controller is initialized last, with the application controller's view selection setter. Browse,
 * workspace and smart-search controllers are not owned here but read from whichever workroom is
 * currently selected. Disposal first drains the current dispatcher, then disposes the owned
 * controllers.
 */
using System;
using System.Windows.Threading;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
using VideoOS.RemoteClient.Application.Controllers.AudioController;
using VideoOS.RemoteClient.Application.Controllers.DigitalZoomController;
using VideoOS.RemoteClient.Application.Controllers.MultiWindowController;
using VideoOS.RemoteClient.Application.Controllers.PtzSessionController;
using VideoOS.RemoteClient.Application.Controllers.Theme;
using VideoOS.RemoteClient.Application.Controllers.ViewSelection;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Data;
using VideoOS.UI.Common.WPF.Annotations;

namespace VideoOS.RemoteClient.Application.Controllers.ControllerManager
{
    public class ControllerManager : IControllerManager, IDisposable, ILoginNotification
    {
        [NotNull]
        private readonly ApplicationController.ApplicationController _applicationController;

        public bool IsDisposed { get; protected set; }

        [NotNull] public ThemeController ThemeController { get; }

        [NotNull] public IMultiWindowController MultiWindowController { get; }

        [NotNull] public IPtzSessionController PtzSessionController { get; }

        [NotNull] public ServerCommandController ServerCommandController { get; }

        [NotNull] public ServiceChannelController ServiceChannelController { get; }

        [NotNull] public IClientMessageController ClientMessageController { get; }

        [NotNull] public IApplicationController ApplicationController { get; }

        [NotNull] public IViewAutomation ViewAutomation { get; }

        [NotNull] public IAudioController AudioController { get; }

        [NotNull] public IViewsToWorkSpaceItemResolver ViewsToWorkSpaceItemResolver { get; }

        [NotNull] public IMonitorViewState MonitorViewState { get; }
        [NotNull] public IGlobalDigitalZoomController GlobalDigitalZoomController { get; }

        /// <summary>
        /// Each of these three read-throughs yields null when no workroom is selected, so callers
        /// must handle null.
        /// </summary>
        public BrowseController.IBrowseController BrowseController => ApplicationController.GlobalViewSelection.SelectedWorkroom?.BrowseController;

        public IWorkSpaceController WorkSpaceController => ApplicationController.GlobalViewSelection.SelectedWorkroom?.WorkSpaceController;

        public SmartSearchController.ISmartSearchController SmartSearchController => ApplicationController.GlobalViewSelection.SelectedWorkroom?.SmartSearchController;

        public bool IsMainControllerManager => true;

        public bool IsDetachedControllerManager => false;

        public bool IsSingleWorkspaceController => false;

        public ControllerManager()
        {
            // The multi-window and application controllers receive this manager while it is still
            // being built, so any property assigned further down is still null if they read it in
            // their constructors.
            var multiWindowController = new MultiWindowController.MultiWindowController(this);
            MultiWindowController = multiWindowController;

            _applicationController = new ApplicationController.ApplicationController(this);
            ApplicationController = _applicationController;

            ThemeController = new ThemeController();

            ServerCommandController = new ServerCommandController(this);

            // Must follow the assignments of ApplicationController and ServerCommandController,
            // since both are passed in here.
            PtzSessionController = new PtzSessionController.PtzSessionController(ApplicationController, ServerCommandController);

            ServiceChannelController = new ServiceChannelController(this);

            ClientMessageController = new ClientMessageController();

            ViewAutomation = new ViewAutomationHelper();

            AudioController = new AudioController.AudioController();

            ViewsToWorkSpaceItemResolver = new ViewsToWorkSpaceItemResolver(MultiWindowController);

            MonitorViewState = new MonitorViewState(this);

            // Subscribes to the application controller's login-state event in its own constructor,
            // so the application controller must exist first.
            GlobalDigitalZoomController = new GlobalDigitalZoomController(ApplicationController);

            // Runs last because it needs the view selection setter of the constructed application
            // controller; the cast throws if that setter is not a ViewSelectionSetterBase.
            multiWindowController.Initialize((ViewSelectionSetterBase)_applicationController.ViewSelectionSetter);
        }

        public void OnLogin()
        {
            // Monitor view state subscribes before the application controller's login work and
            // unsubscribes after its logout work, so it brackets the whole session.
            MonitorViewState.Subscribe();
            _applicationController.OnLogin();
        }

        public void OnLogout()
        {
            _applicationController.OnLogout();
            MonitorViewState.Unsubscribe();
        }

        protected virtual void Dispose(bool disposing)
        {
            // Acts only once and only for explicit disposal; a call with disposing false does
            // nothing. The dispatcher is drained before any controller is disposed, and the
            // application controller goes last.
            if (!IsDisposed && disposing)
            {
                ForceDispatcherShutdown();
                IsDisposed = true;
                MonitorViewState.Dispose();
                GlobalDigitalZoomController.Dispose();
                ViewsToWorkSpaceItemResolver.Dispose();
                PtzSessionController.Dispose();
                MultiWindowController.Dispose();
                _applicationController.Dispose();
            }
        }

        /// <summary>Shuts down the dispatcher, allowing it to finish cleaning up remaining tasks before process termination.</summary>
        /// <seealso href="https://docs.microsoft.com/en-us/dotnet/desktop/wpf/advanced/threading-model#dispatcher-class-and-developer-relevant-apis"/>
        internal static void ForceDispatcherShutdown()
        {
            // Queues shutdown at idle priority so work already queued at higher priorities runs
            // first; the pushed frame exits when shutdown is requested and pumps messages on this
            // thread until then, so the call blocks until the queue reaches idle.
            Dispatcher.CurrentDispatcher.BeginInvokeShutdown(DispatcherPriority.ApplicationIdle);
            Dispatcher.PushFrame(new DispatcherFrame(true));
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
