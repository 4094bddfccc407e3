/*
 * Ties the main window's UI together. The constructor builds the content control and the workspace
 * manager, places the workspace view inside the control and creates the client message area. It
 * then subscribes to window state, project file name, workroom switch and login/logout
 * notifications. When the selected workroom changes, the panels, side-pane handlers and the shared
 * message area move from the old workroom to the new one. The title is rebuilt from product name,
 * offline project file and a reload flag. Dispose removes the four constructor subscriptions.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Telemetry;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Controllers.WindowManager;
using VideoOS.RemoteClient.Application.Controllers.WorkroomController;
using VideoOS.RemoteClient.Application.Data;
using VideoOS.RemoteClient.Application.Managers.FileManagers;
using VideoOS.RemoteClient.Application.UI.Content.ClientMessageArea;
using VideoOS.RemoteClient.Application.UI.WorkspaceTab;
using VideoOS.RemoteClient.Application.resources;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.UI
{
    /// <summary>
    /// The UI part of a main window.
    /// </summary>
    public class MainUIComponent : IDisposable
    {
        /// <summary>
        /// Only ReadInitialWorkSpaceIdInfo writes to this logger.
        /// </summary>
        private readonly ILogger _logger =
            VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance.CreateLogger("Client");

        private WorkSpaceManager _workSpaceManager;
        private MainUIComponentControl _uiComponentControl;
        private ClientMessageAreaPanel _clientMessageAreaPanel;
        /// <summary>
        /// Set by UpdateTitleBarTextReloadConfig; later refreshes, such as project file name
        /// changes, keep adding the reloading suffix until this is cleared.
        /// </summary>
        private bool _showTitleBarTextReloadConfig;

        /// <summary>
        /// Initializes a new instance of the <see cref="MainUIComponent"/> class.
        /// </summary>
        /// <param name="windowManager">The window manager.</param>
        public MainUIComponent([NotNull] IMainWindowManager windowManager)
        {
            windowManager.NullCheck(nameof(windowManager));

            WindowManager = windowManager;

            // The control needs the workspace manager's WPF control, so the manager is created
            // before Initialize is called.
            _uiComponentControl = new MainUIComponentControl(WindowManager);
            _workSpaceManager = new WorkSpaceManager(WindowManager);
            _uiComponentControl.Initialize(_workSpaceManager.WpfControl);

            // One message area panel is shared; whichever workroom is selected receives it.
            _clientMessageAreaPanel = new ClientMessageAreaPanel();
            _clientMessageAreaPanel.Initialize(windowManager);

            WindowManager.WindowStateChangedEvent += WindowManager_WindowStateChangedEvent;
            WindowManager.ControllerManager.ApplicationController.ProjectFileNameChangeEvent += ApplicationController_ProjectFileNameChangeEvent;

            WindowManager.WorkroomController.SelectedWorkroomChanging += WorkroomController_SelectedWorkroomChanging;

            _workSpaceManager.Model.LoginLogoutEvent += ContentManager_LoginLogoutEvent;

            // Sets the title once at construction, before any subscribed event has fired.
            UpdateTitleBarText();
        }

        public void CreateWorkSpaces(bool setSelectedView)
        {
            // Reads the stored main window state for the user and server; a missing or unreadable
            // setting gives Guid.Empty as the initial workroom id.
            var initialSelectedWorkspaceId = ReadInitialWorkSpaceIdInfo(WindowManager.ControllerManager.ApplicationController.Configuration.LocalSettingManager.GetUserServerSetting(Application.MainWindowStateSettingsId));
            ((IWorkroomController)WindowManager.WorkroomController).InitializeWorkrooms(initialSelectedWorkspaceId, null, setSelectedView);
        }

        public event EventHandler LoginLogoutEvent;

        /// <summary>
        /// Raised only from ContentManager_LoginLogoutEvent, which passes on the workspace model's
        /// event with this component as the sender.
        /// </summary>
        protected virtual void FireLoginLogoutEvent()
        {
            if (LoginLogoutEvent != null)
            {
                LoginLogoutEvent(this, EventArgs.Empty);
            }
        }

        internal MainUIComponentControl WpfControl
        {
            get { return _uiComponentControl; }
        }

        [NotNull]
        public IMainWindowManager WindowManager { get; }

        private void Workroom_CanShowSidePaneChanged(object sender, EventArgs e)
        {
            // With no selected workroom the side-pane notification is ignored.
            var workroom = WindowManager.WorkroomController.SelectedWorkroom;
            if (workroom != null)
            {
                _uiComponentControl.CanShowPanel = workroom.CanShowSidePane;
            }
        }

        private void WorkSpaceController_IsSidePaneVisibleChangedEvent(object sender, EventArgs e)
        {
            var workroom = WindowManager.WorkroomController.SelectedWorkroom;
            if (workroom != null)
            {
                _uiComponentControl.ShowPanel = workroom.WorkSpaceController.IsSidePaneVisible;
            }
        }

        private void WorkroomController_SelectedWorkroomChanging(object sender, SelectedWorkroomChangingEventArgs e)
        {
            // The old workroom's panels and side-pane handlers are removed first, so it no longer
            // drives the shared control. The message area is also cleared there before the new
            // workroom gets it.
            var oldWorkroom = (ITabWorkroom)e.OldWorkroom;
            if (oldWorkroom != null)
            {
                _uiComponentControl.ClearPanelControls();
                oldWorkroom.WorkSpaceController.IsSidePaneVisibleChangedEvent -= WorkSpaceController_IsSidePaneVisibleChangedEvent;
                oldWorkroom.CanShowSidePaneChanged -= Workroom_CanShowSidePaneChanged;
                oldWorkroom.ContentManager.ClearClientMessageArea();
            }

            var newWorkroom = (ITabWorkroom)e.NewWorkroom;
            if (newWorkroom != null)
            {
                // PanelManager may be null, in which case null is passed as the panel control.
                _uiComponentControl.SetPanelControls(newWorkroom.ContentManager.WpfControl, newWorkroom.PanelManager?.WpfControl);
                newWorkroom.WorkSpaceController.IsSidePaneVisibleChangedEvent += WorkSpaceController_IsSidePaneVisibleChangedEvent;
                newWorkroom.CanShowSidePaneChanged += Workroom_CanShowSidePaneChanged;
                // Copies the current values, because the handlers attached above fire only on
                // later changes.
                _uiComponentControl.CanShowPanel = newWorkroom.CanShowSidePane;
                _uiComponentControl.ShowPanel = newWorkroom.WorkSpaceController.IsSidePaneVisible;
                newWorkroom.ContentManager.SetClientMessageArea(_clientMessageAreaPanel);
            }
        }

        private void WindowManager_WindowStateChangedEvent(object sender, EventArgs e)
        {
            // Only FullScreen shows the full-screen view; Maximized and the other states turn it
            // off.
            _uiComponentControl.ShowFullScreenView = (WindowManager.WindowState == WindowStates.FullScreen);
        }

        private void ApplicationController_ProjectFileNameChangeEvent(object sender, ProjectFileNameChangeEventArgs e)
        {
            ShowTitleBarText();
        }

        private void ContentManager_LoginLogoutEvent(object sender, EventArgs e)
        {
            FireLoginLogoutEvent();
        }

        public void UpdateTitleBarTextReloadConfig(bool showReloadConfig)
        {
            _showTitleBarTextReloadConfig = showReloadConfig;
            ShowTitleBarText();
        }

        public void UpdateTitleBarText()
        {
            ShowTitleBarText();
        }

        /// <summary>
        /// Both of these assume a selected workroom exists; with none, SelectedWorkroom is null and
        /// the call fails.
        /// </summary>
        internal void ApplicationLocationChanged()
        {
            WindowManager.WorkroomController.SelectedWorkroom.ContentManager.ApplicationLocationChanged();
        }

        internal bool IsMouseOverTimeline()
        {
            return WindowManager.WorkroomController.SelectedWorkroom.ContentManager.IsMouseOverTimeline();
        }

        private void ShowTitleBarText()
        {
            // The title is built as company, space, version, workroom title, then reload suffix.
            // Offline, a project file D:\views\demo.xml gives ": demo.xml" after the offline
            // product-and-version text. Online, the title part stays empty.
            string title = string.Empty;
            string version = OemResourceController.Instance.ProductNameString;

            if (WindowManager.ControllerManager.ApplicationController.IsOffline)
            { 
                // If the application is offline but the file manager is not FileManagerOffline, no
                // file name is added, but the offline version text is still used.
                if (WindowManager.ControllerManager.ApplicationController.FileManager is FileManagerOffline fileManagerOffline)
                {
                    title += ": ";
                    // An empty project file name means the project has not been saved yet, so the
                    // untitled text is shown.
                    if (fileManagerOffline.ProjectFileName == string.Empty)
                    {
                        title += resources.Strings.OfflineProjectFileNameUntitledTitlebar;
                    }
                    else
                    {
                        title += Path.GetFileName(fileManagerOffline.ProjectFileName);
                    }
                }

                version = OemResourceController.Instance.ProductNameOfflineWithVersionDisplayString;
            }
            
            string reloadConfigString = string.Empty;
            if (_showTitleBarTextReloadConfig)
            {
                reloadConfigString = " - " + Strings.ReloadingConfiguration;
            }

            // Writes straight to the application's main window, not to a window this component
            // owns.
            System.Windows.Application.Current.MainWindow.Title = OemResourceController.Instance.CompanyNameString + " " + version + title + reloadConfigString;
        }

        private bool IsSetupAllowed()
        {
            var context = WindowManager.ControllerManager.ApplicationController;
            var permissions = context.SystemInformation.ServerConfiguration.MasterServerApplicationAccess.SmartClientSecurity;

            // Setup is allowed only when the option permits it and the server grants the
            // SmartClientSetup permission.
            bool setupAllowed = IsSetupAllowedByOption() && permissions.SmartClientSetup;

            return setupAllowed;
        }

        private bool IsSetupAllowedByOption()
        {
            // Defaults to allowed when the option is missing, is not an EnumOption, or holds a
            // value that is not OptionAvailable.
            bool itIsAllowed = true;

            var item = WindowManager.ControllerManager.ApplicationController.OptionManager.GetOption(VideoOS.Common.SharedComponent.Options.OptionId.ToggleSetupEnabled) as Data.Options.EnumOption;
            if (item != null && item.Value is VideoOS.Common.SharedComponent.Options.OptionAvailable)
            {
                itIsAllowed = (VideoOS.Common.SharedComponent.Options.OptionAvailable)item.Value == VideoOS.Common.SharedComponent.Options.OptionAvailable.Available;
            }

            return itIsAllowed;
        }

        /// <summary>
        /// Expects a MainWindowStateInfo root with Version "1.0" and a MainWindow child carrying
        /// SelectedWorkroomId. A different version or a missing child returns Guid.Empty. A missing
        /// root or attribute, or a malformed Guid, throws, is logged at debug level and also
        /// returns Guid.Empty.
        /// </summary>
        private Guid ReadInitialWorkSpaceIdInfo(XmlDocument stateInfoDocument)
        {
            if (stateInfoDocument != null)
            {
                try
                {
                    var stateInfoRoot = stateInfoDocument.SelectSingleNode("MainWindowStateInfo");
                    var version = stateInfoRoot.Attributes["Version"].InnerText;
                    if (version == "1.0")
                    {
                        var mainWindow = stateInfoDocument.SelectSingleNode("MainWindowStateInfo/MainWindow");
                        if (mainWindow != null)
                        {
                            return new Guid(mainWindow.Attributes["SelectedWorkroomId"].InnerText);
                        }
                    }
                }
                catch (Exception e)
                {
                    _logger.LogDebug("Exception caught in {MethodName}. This is the exception info: {Exception}", nameof(ReadInitialWorkSpaceIdInfo), e);
                }
            }

            return Guid.Empty;
        }

        #region IDisposable implementation

        private bool _disposed;

        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                // The flag is set first, so a second Dispose call does nothing.
                _disposed = true;

                if (disposing)
                {
                    _workSpaceManager.Model.LoginLogoutEvent -= ContentManager_LoginLogoutEvent;
                    _workSpaceManager.Dispose();

                    // SelectedWorkroom is read only when workrooms exist. The cleanup below
                    // repeats the old-workroom branch of
                    // WorkroomController_SelectedWorkroomChanging.
                    var oldWorkroom = WindowManager.WorkroomController.Workrooms.Any() ? WindowManager.WorkroomController.SelectedWorkroom : null;
                    if (oldWorkroom != null)
                    {
                        _uiComponentControl.ClearPanelControls();
                        oldWorkroom.WorkSpaceController.IsSidePaneVisibleChangedEvent -= WorkSpaceController_IsSidePaneVisibleChangedEvent;
                        oldWorkroom.CanShowSidePaneChanged -= Workroom_CanShowSidePaneChanged;
                        oldWorkroom.ContentManager.ClearClientMessageArea();
                    }

                    _clientMessageAreaPanel.Dispose();

                    WindowManager.WindowStateChangedEvent -= WindowManager_WindowStateChangedEvent;
                    WindowManager.WorkroomController.SelectedWorkroomChanging -= WorkroomController_SelectedWorkroomChanging;
                    WindowManager.ControllerManager.ApplicationController.ProjectFileNameChangeEvent -= ApplicationController_ProjectFileNameChangeEvent;
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
