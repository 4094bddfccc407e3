/*
 * Acts as the application-wide hub of the client: it holds the current configuration, system
 * information and a set of managers for logs, state, options, jobs and recording, and relays
 * changes to listeners through many events. Each Fire method raises its event only when a handler
 * is attached, and the two reload methods report the outcome as a boolean, turning a
 * ReloadException into false. Collaborators are assigned from inside the assembly through internal
 * setters, and several getters throw InvalidOperationException until that has happened; the manual
 * recording manager exists only after OnLogin. Swapping Configuration or SystemInformation moves
 * event subscriptions from the old object to the new one and then raises a change event. ShowHelp
 * maps the selected workroom to a numeric help tag for the resolved help manager, and Dispose
 * tears the held managers down once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Interop;

using Microsoft.Extensions.Logging;

using VideoOS.CommonUtility.Plugin;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Common.SystemInformation;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.Helpers;
using VideoOS.RemoteClient.Application.Controllers.HotspotController;
using VideoOS.RemoteClient.Application.Controllers.WindowManager;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.Options;
using VideoOS.RemoteClient.Application.Data.ViewLayouts;
using VideoOS.RemoteClient.Application.Managers;
using VideoOS.RemoteClient.Application.Managers.AuditLog;
using VideoOS.RemoteClient.Application.Managers.Export;
using VideoOS.RemoteClient.Application.Managers.OptionManagers;
using VideoOS.RemoteClient.Application.Managers.SearchManagers;
using VideoOS.RemoteClient.Application.Managers.StateManagers;
using VideoOS.RemoteClient.Application.Managers.TimeZone;
using VideoOS.RemoteClient.Application.resources;
using VideoOS.RemoteClient.Application.UI.Help;
using VideoOS.Common.Definition;
using VideoOS.Common.Interfaces;
using VideoOS.RemoteClient.OpticalMediaRecorder;
using VideoOS.Common.SharedComponent.Options;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Toast.Data;
using VideoOS.UI.Common.WPF.Utils;
using VideoOS.UI.Common.WPF.Utils.MessageBox;
using VideoOS.UI.Common.WPF.Utils.Threading;
using VideoOS.Shared.ServerAPI;
using VideoOS.Telemetry;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.Controllers.ApplicationController
{
    /// <summary>
    /// Class for controlling the application at main level. 
    /// </summary>
    public class ApplicationController : IApplicationController, IDisposable
    {
        /// <summary>
        /// Assign through the SystemInformation property rather than this field, so that Init/Close
        /// and the hardware-moved subscription stay paired with the instance being held.
        /// </summary>
        protected ISystemInformation _systemInformation;
        /// <summary>
        /// Assign through the Configuration property so the view group add/remove handlers follow
        /// the held configuration and ConfigurationChangedEvent is raised.
        /// </summary>
        protected RemoteClientConfiguration _configuration;
        /// <summary>
        /// Written only through the internal SetViewAreaLocation and SetViewAreaSize setters and
        /// exposed read-only through ViewAreaLocation and ViewAreaSize.
        /// </summary>
        private Point _mainApplicationViewAreaTopLeft;
        private Size _mainApplicationViewAreaSize;

        private string _instanceId = DebugHelper.InstanceId(typeof(ApplicationController));

        protected VideoWallManager _videoWallManager = null;
        protected LogServiceManager _logServiceManager = null;
        protected IAuditLogServiceManager _auditLogServiceManager = null;
        private TimeZoneManager _timeZoneManager = null;
        protected IPrivacyMaskManager _privacyMaskManager = null;
        private IStateManager _stateManager;
        /// <summary>
        /// Volatile so a read of ProcessIsBeingKilled on any thread sees the most recent write made
        /// through the internal setter.
        /// </summary>
        private volatile bool _processIsBeingKilled;
        private IFileManager _fileManager;
        private OfflineManager _offlineManager;
        private bool _isOffline;
        private readonly IControllerManager _controllerManager;

        /// <summary>
        /// Starts with an empty handler and its lambda cannot be unsubscribed, so the delegate is
        /// never null and SearchRequest can invoke it without a null check.
        /// </summary>
        internal event EventHandler<VideoOS.UI.Common.WPF.Utils.EventArgs<ViewSearchRequestType>> SearchRequested = (_, _) => { };

        private JobManager _jobManager;
        private EdgeRetrievalTaskManager _edgeRetrievalManager;
        private IManualRecordingManager _manualRecordingManager;
        /// <summary>
        /// The initial values are taken from ViewLayoutsManager when the controller is constructed;
        /// later assignments go through the ViewLayouts and ViewLayoutGroups setters, which raise
        /// their change events.
        /// </summary>
        protected IList _viewLayouts = ViewLayoutsManager.ViewLayouts;
        protected Dictionary<Guid, ViewLayoutGroup> _viewLayoutGroups = ViewLayoutsManager.ViewLayoutGroups;

        /// <summary>
        /// The recorder manager is built on the first read of OpticalMediaRecorderManager, and the
        /// Lazy wrapper keeps that same instance for every later read.
        /// </summary>
        private Lazy<RecorderManager> _opticalMediaRecorderManager = new Lazy<RecorderManager>(CreateOpticalMediaRecorderManager);

        private bool _disposed;

        /// <summary>
        /// Each controller owns its own SearchManager, created with the object and never replaced.
        /// </summary>
        public ISearchManager SearchManager { get; } = new SearchManager();

        /// <summary>
        /// Construct a new controller.
        /// </summary>
        public ApplicationController([NotNull]IControllerManager controllerManager)
        {
            controllerManager.NullCheck();

            _controllerManager = controllerManager;

            // These four members are get-only, so the instances made here stay in place for the
            // whole life of the controller; OptionManager and GlobalViewSelection are given the
            // controller manager to work against.
            OptionManager = new OptionManager(controllerManager);
            GlobalViewSelection = new ViewSelection.ApplicationViewSelectionObserver(_controllerManager);
            GlobalHotspotController = new GlobalHotspotController();
            KeyboardEvents = new KeyboardEvents();
        }

        /// <summary>
        /// Gets the group for tracking any global changes to the current selected viewitem, window, workroom, etc.
        /// </summary>
        [NotNull]
        public ViewSelection.IApplicationViewSelection GlobalViewSelection { get; }

        internal IGlobalViewSelectionSetter ViewSelectionSetter
        {
            // The cast always holds because GlobalViewSelection is get-only and the constructor
            // sets it to an ApplicationViewSelectionObserver.
            get { return ((ViewSelection.ApplicationViewSelectionObserver)GlobalViewSelection).SelectionSetter; }
        }

        /// <summary>
        /// Signalling event indicating that the runtime instance is in logged in and ready state.
        /// </summary>
        public event EventHandler LoggedInAndReadyEvent;
        protected virtual void FireLoggedInAndReady()
        {
            LoggedInAndReadyEvent?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler<ReloadConfigurationEventArgs> ReloadConfigurationEvent;
        /// <summary>
        /// Returns true only when at least one handler is attached and none of them throws
        /// ReloadException; with no handlers it returns false, and any other exception type passes
        /// up to the caller.
        /// </summary>
        protected virtual bool FireReloadConfigurationEvent(FetchType fetchType)
        {
            if (ReloadConfigurationEvent != null)
            {
                try
                {
                    ReloadConfigurationEvent.Invoke(this, new ReloadConfigurationEventArgs(fetchType));
                    return true;
                }
                catch (ReloadException rex)
                {
                    // Only a ReloadException wrapping an IdenticalItemException gets a dialog;
                    // every other ReloadException is reported to the caller just as a false
                    // result.
                    if (!(rex.InnerException is VideoOS.Shared.ServerAPI.IdenticalItemException identicalItemException))
                    {
                        // Not a identical item exception from loading views.
                        return false;
                    }

                    // Display a dialog to inform the user about the identical device.
                    string message = LoginManager.GetIdenticalDeviceErrorMessage(identicalItemException);
                    // The dialog has no owner window, and it is shown before false is returned, so
                    // the user has seen the message by the time the caller learns the reload
                    // failed.
                    WpfMessageBox.Show(null, message, Strings.IdenticalTitleExceptionMessage, WpfMessageBoxButton.OK, WpfMessageBoxImage.Error);

                    return false;
                }
            }
            return false;
        }

        public event ReloadConfigurationAsyncEventHandler ReloadConfigurationAsyncEvent;
        /// <summary>
        /// Same contract as the synchronous reload, except that every ReloadException is swallowed
        /// without a dialog and only shows up as a false result.
        /// </summary>
        internal virtual bool FireReloadConfigurationAsyncEvent(Change[] changes)
        {
            if (ReloadConfigurationAsyncEvent != null)
            {
                try
                {
                    ReloadConfigurationAsyncEvent.Invoke(this, new ReLoadConfigurationAsyncEventArgs(changes));
                    return true;
                }
                catch (ReloadException) { }
            }

            return false;
        }

        public event EventHandler<SystemInformationChangeEventArgs> SystemInformationChangedEvent;
        internal virtual void FireSystemInformationChangedEvent()
        {
            SystemInformationChangedEvent?.Invoke(this, new SystemInformationChangeEventArgs());
        }

        internal virtual void FireSystemInformationChangedEvent(Guid[] changedIds)
        {
            SystemInformationChangedEvent?.Invoke(this, new SystemInformationChangeEventArgs(changedIds));
        }

        public event ChangeSelectedEventEventHandler ChangeSelectedEventEvent;
        public virtual void FireChangeSelectedEventEvent(Guid eventId)
        {
            ChangeSelectedEventEvent?.Invoke(this, new ChangeSelectedEventEventArgs(eventId));
        }

        public event ChangeSelectedOutputEventHandler ChangeSelectedOutputEvent;
        public virtual void FireChangeSelectedOutputEvent(Guid outputId)
        {
            ChangeSelectedOutputEvent?.Invoke(this, new ChangeSelectedOutputEventArgs(outputId));
        }

        public event LoginStateChangedEventHandler LoginStateChangedEvent;
        internal virtual void FireLoginStateChangedEvent(bool loggedIn)
        {
            LoginStateChangedEvent?.Invoke(this, new LoginStateChangedEventArgs(loggedIn));
        }

        public event EventHandler DrarivelSmartClientLoggedOnOffEvent;
        internal virtual void FireDrarivelSmartClientLoggedOnOffEvent()
        {
            DrarivelSmartClientLoggedOnOffEvent?.Invoke(this, new EventArgs());
        }

        public event EventHandler ConfigurationChangedEvent;
        protected virtual void FireConfigurationChangedEvent()
        {
            ConfigurationChangedEvent?.Invoke(this, new EventArgs());
        }

        public event ViewGroupEventHandler ViewGroupModifiedEvent;
        protected virtual void FireViewGroupModifiedEvent(ViewSelection.ViewGroupEventArgs e)
        {
            ViewGroupModifiedEvent?.Invoke(this, e);
        }

        public event ViewGroupsLoadedEventHandler ViewGroupsLoadedEvent;
        protected virtual void FireViewGroupsLoadedEvent()
        {
            ViewGroupsLoadedEvent?.Invoke(this, new EventArgs());
        }

        public event ViewGroupEventHandler ViewGroupAddedEvent;
        protected virtual void FireViewGroupAddedEvent(ViewSelection.ViewGroupEventArgs e)
        {
            ViewGroupAddedEvent?.Invoke(this, e);
        }

        public event ViewGroupEventHandler ViewGroupRemovedEvent;
        protected virtual void FireViewGroupRemovedEvent(ViewSelection.ViewGroupEventArgs e)
        {
            ViewGroupRemovedEvent?.Invoke(this, e);
        }
        public event EventHandler ViewLayoutsChanged;
        protected virtual void FireViewLayoutsChanged()
        {
            ViewLayoutsChanged?.Invoke(this, new EventArgs());
        }

        public event EventHandler ViewLayoutGroupsChanged;
        protected virtual void FireViewLayoutGroupsChanged()
        {
            ViewLayoutGroupsChanged?.Invoke(this, new EventArgs());
        }

        //Bookmarks
        public event BookmarkChangeEventHandler BookmarkChangeEvent;
        private void FireBookmarkChangeEvent(Bookmark bookmark, BookmarkChangeEventArgs.ChangeType type, DateTime? oldTimeBegin, DateTime? oldTimeEnd)
        {
            BookmarkChangeEvent?.Invoke(this, new BookmarkChangeEventArgs(bookmark, type, oldTimeBegin, oldTimeEnd));
        }


        //Project FileName
        public event ProjectFileNameChangeEventHandler ProjectFileNameChangeEvent;
        private void FireProjectFileNameChangeEvent(string projectFileName)
        {
            ProjectFileNameChangeEvent?.Invoke(this, new ProjectFileNameChangeEventArgs { ProjectFileName = projectFileName });
        }

        //Ptz Occurred
        public event EventHandler<PtzOccurredEventArgs> PtzCommandOccurredEvent;
        public void FirePtzCommandOccurredEvent(PtzOccurredEventArgs eventargs)
        {
            PtzCommandOccurredEvent?.Invoke(this, eventargs);
        }

        [CanBeNull]
        public ISystemInformation SystemInformation
        {
            get
            {
                return _systemInformation;
            }
            set
            {
                // Assigning the instance already held does nothing: it is not re-initialised and
                // no change event is raised.
                if (!ReferenceEquals(_systemInformation, value))
                {
                    if (_systemInformation != null)
                    {
                        // The old instance is unsubscribed and closed before the new one is
                        // initialised, so it cannot raise hardware-moved events into this
                        // controller afterwards.
                        _systemInformation.HardwareMovedEvent -= SystemInformation_HardwareMovedEvent;
                        _systemInformation.Close();
                    }
                    _systemInformation = value;
                    if (_systemInformation != null)
                    {
                        // Init runs before the handler is attached, so hardware-moved events only
                        // reach listeners once initialisation has returned.
                        _systemInformation.Init();
                        _systemInformation.HardwareMovedEvent += SystemInformation_HardwareMovedEvent;
                    }
                    // Raised after any real change, including a change to null, with no changed
                    // ids; listeners can tell this apart from the per-hardware notification, which
                    // carries ids.
                    FireSystemInformationChangedEvent();
                }
            }
        }

        /// <summary>
        /// Passes the ids from the hardware-moved notification on to listeners through the
        /// id-carrying overload of FireSystemInformationChangedEvent.
        /// </summary>
        private void SystemInformation_HardwareMovedEvent(object sender, HardwareMovedEventArgs e)
        {
            FireSystemInformationChangedEvent(e.ChangedIds);
        }

        public virtual IList ViewLayouts
        {
            get
            {
                return _viewLayouts;
            }
            set
            {
                // Unlike Configuration, this setter and the ViewLayoutGroups setter have no
                // equality check, so assigning the same list again still raises the change event.
                _viewLayouts = value;
                FireViewLayoutsChanged();
            }
        }

        public virtual Dictionary<Guid, ViewLayoutGroup> ViewLayoutGroups
        {
            get
            {
                return _viewLayoutGroups;
            }
            set
            {
                _viewLayoutGroups = value;
                FireViewLayoutGroupsChanged();
            }
        }

        public VideoWallManager VideoWallManager
        {
            get { return _videoWallManager; }
            internal set { _videoWallManager = value; }
        }

        [NotNull]
        public LogServiceManager LogServiceManager
        {
            get
            {
                // This getter, and the AuditLogServiceManager, StateManager and
                // ManualRecordingManager getters, throw InvalidOperationException until their
                // value has been set, so reading them before setup fails loudly instead of
                // returning null.
                if (_logServiceManager == null)
                {
                    throw new InvalidOperationException($"{nameof(LogServiceManager)} not set.");
                }

                return _logServiceManager;
            }
            internal set { _logServiceManager = value; }
        }

        [NotNull]
        public IAuditLogServiceManager AuditLogServiceManager
        {
            get
            {
                if (_auditLogServiceManager == null)
                {
                    throw new InvalidOperationException($"{nameof(AuditLogServiceManager)} not set.");
                }

                return _auditLogServiceManager;
            }
            internal set { _auditLogServiceManager = value; }
        }

        public TimeZoneManager TimeZoneManager
        {
            get { return _timeZoneManager; }
            internal set { _timeZoneManager = value; }
        }

        /// <summary>
        /// Reading this property builds the recorder manager on first use through
        /// CreateOpticalMediaRecorderManager.
        /// </summary>
        public RecorderManager OpticalMediaRecorderManager => _opticalMediaRecorderManager.Value;

        [NotNull]
        public IOptionManager OptionManager { get; }

        public IPrivacyMaskManager PrivacyMaskManager
        {
            get { return _privacyMaskManager; }
            set { _privacyMaskManager = value; }
        }

        [NotNull]
        public IStateManager StateManager
        {
            get
            {
                if (_stateManager == null)
                {
                    throw new InvalidOperationException($"{nameof(StateManager)} not set.");
                }
                return _stateManager;
            }
            internal set { _stateManager = value; }
        }

        public bool ProcessIsBeingKilled
        {
            get { return _processIsBeingKilled; }
            internal set { _processIsBeingKilled = value; }
        }

        /// <summary>
        /// Gets or sets the current exporttask manager.
        /// </summary>
        public IExportManager ExportManager { get; internal set; }

        public IToastManager ToastManager { get; internal set; }

        public ITelemetryManager TelemetryManager { get; internal set; }

        public virtual RemoteClientConfiguration Configuration
        {
            get
            {
                return _configuration;
            }
            set
            {
                // A reference check: reassigning the same configuration neither rewires handlers
                // nor raises ConfigurationChangedEvent.
                if (!ReferenceEquals(_configuration, value))
                {
                    // Must run before the field is overwritten, because it detaches the handlers
                    // from the configuration currently held.
                    RemoveConfigurationEvents();

                    _configuration = value;

                    if (_configuration != null)
                    {
                        // The add and remove notifications of the view group manager are turned
                        // into ViewGroupAddedEvent and ViewGroupRemovedEvent by the two handlers
                        // below.
                        _configuration.ViewGroupManager.AddItem += _configuration_ViewGroupManager_AddItem;
                        _configuration.ViewGroupManager.RemoveItem += _configuration_ViewGroupManager_RemoveItem;
                    }

                    FireConfigurationChangedEvent();
                }
            }
        }

        /// <summary>
        /// Always hands out the shared IdleController.Instance rather than a per-controller object.
        /// </summary>
        public virtual IdleController IdleController
        {
            get { return IdleController.Instance; }
        }

        public IGlobalHotspotController GlobalHotspotController { get; }

        public IKeyboardEvents KeyboardEvents { get; }

        public Point ViewAreaLocation
        {
            get { return _mainApplicationViewAreaTopLeft; }
        }

        /// <summary>
        /// A write-only internal counterpart of ViewAreaLocation, so code outside the assembly can
        /// read the view area position but not change it.
        /// </summary>
        internal Point SetViewAreaLocation
        {
            set { _mainApplicationViewAreaTopLeft = value; }
        }

        public Size ViewAreaSize
        {
            get { return _mainApplicationViewAreaSize; }
        }

        internal Size SetViewAreaSize
        {
            set { _mainApplicationViewAreaSize = value; }
        }

        public bool LoggedIn { get; internal set; }

        public IFileManager FileManager
        {
            get => _fileManager;
            internal set => _fileManager = value;
        }

        /// <summary>
        /// Gives access to the offline manager.
        /// </summary>
        public OfflineManager OfflineManager
        {
            get { return _offlineManager; }
            set { _offlineManager = value; }
        }

        /// <summary>
        /// Indicates whether the application is in offline mode.
        /// </summary>
        public bool IsOffline
        {
            get => _isOffline;
            internal set { _isOffline = value; }
        }

        public JobManager JobManager
        {
            get { return _jobManager; }
            internal set { _jobManager = value; }
        }

        internal EdgeRetrievalTaskManager EdgeRetrievalTaskManager
        {
            get { return _edgeRetrievalManager; }
            set { _edgeRetrievalManager = value; }
        }

        [NotNull]
        public IManualRecordingManager ManualRecordingManager
        {
            get
            {
                if (_manualRecordingManager == null)
                {
                    throw new InvalidOperationException($"{nameof(ManualRecordingManager)} not set.");
                }
                return _manualRecordingManager;
            }
            private set { _manualRecordingManager = value; }
        }

        /// <summary>
        /// Casts the list item to ViewGroup, so an item of any other type in this list would throw
        /// InvalidCastException here.
        /// </summary>
        private void _configuration_ViewGroupManager_AddItem(object sender, ConfigurationItemList.ConfigurationItemListEventArgs args)
        {
            FireViewGroupAddedEvent(new ViewSelection.ViewGroupEventArgs((ViewGroup)args.Item));
        }

        private void _configuration_ViewGroupManager_RemoveItem(object sender, ConfigurationItemList.ConfigurationItemListEventArgs args)
        {
            FireViewGroupRemovedEvent(new ViewSelection.ViewGroupEventArgs((ViewGroup)args.Item));
        }

        internal virtual void ViewGroupsLoadedCrossThread()
        {
            // Routes the firing through the dispatcher of the current application, so this method
            // can be called from a thread other than the UI thread.
            Application.Current.Dispatcher.BeginInvokeOrCall(() =>
            {
                FireViewGroupsLoadedEvent();
            });
        }

        internal void OnLogin()
        {
            // Until this runs, ManualRecordingManager throws InvalidOperationException; each login
            // creates a fresh manager bound to the controller manager.
            _manualRecordingManager = new ManualRecordingManager(_controllerManager);
        }

        internal void OnLogout()
        {
        }

        public virtual void ViewGroupModified(ViewSelection.ViewGroupEventArgs viewGroupEventArgs)
        {
            // Arguments without a view group are dropped silently, so ViewGroupModifiedEvent
            // handlers always receive a group.
            if (viewGroupEventArgs.ViewGroup == null)
            {
                return;
            }

            FireViewGroupModifiedEvent(viewGroupEventArgs);
        }

        public virtual void CloseRequest()
        {
            // Closes the main window if there is one; with no main window the request does
            // nothing.
            Application.Current.MainWindow?.Close();
        }

        private void RemoveConfigurationEvents()
        {
            // Checks ViewGroupManager as well as the configuration, so detaching does not throw
            // for a configuration without a view group manager.
            if (_configuration != null && _configuration.ViewGroupManager != null)
            {
                _configuration.ViewGroupManager.AddItem -= _configuration_ViewGroupManager_AddItem;
                _configuration.ViewGroupManager.RemoveItem -= _configuration_ViewGroupManager_RemoveItem;
            }
        }

        public virtual bool ReloadConfiguration(FetchType fetchType)
        {
            return FireReloadConfigurationEvent(fetchType);
        }

        public virtual bool ReloadConfigurationAsync(Change[] changes)
        {
            return FireReloadConfigurationAsyncEvent(changes);
        }

        public virtual void SearchRequest(ViewSearchRequestType searchRequestType)
        {
            // Wraps the request type in generic event args for the internal SearchRequested
            // subscribers.
            SearchRequested(this, new VideoOS.UI.Common.WPF.Utils.EventArgs<ViewSearchRequestType>(searchRequestType));
        }

        public void SignalLoggedInAndReady()
        {
            FireLoggedInAndReady();
        }

        public static bool IsHelpAvailable
        {
            get { return IsOptionAvailable(OptionId.NoWebHelp); }
        }
        public static bool IsVideoTutorialAvailable
        {
            get { return IsOptionAvailable(OptionId.NoVideoTutorial); }
        }
        private static bool IsOptionAvailable(OptionId optionId)
        {
            // Returns true only when the option is an EnumOption whose value is
            // OptionAvailable.Hide; a missing option or one of another type gives false. It reads
            // the options of the global application controller, not of this instance.
            return Application.ControllerManager.ApplicationController.OptionManager.GetOption(optionId) is EnumOption enumOption &&
                   enumOption.Value == OptionAvailable.Hide;
        }

        public void ShowHelp()
        {
            int helpTagID;
            bool isOffline = Application.ControllerManager.ApplicationController.IsOffline;
            // The help topic follows the selected workroom of the globally selected window, and
            // the offline flag is read from the global application controller.
            IWindowManager windowManager = _controllerManager.MultiWindowController.GetGlobalSelectedWindowManager();
            IWorkroom workroom = windowManager.WorkroomController.SelectedWorkroom;
            // Setup state is checked first, so any workspace in setup gets 29 online and 30
            // offline before its id is even compared.
            if (workroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Setup)
            {
                helpTagID = isOffline ? 30 : 29;
            }
            else if (workroom.WorkSpaceItem.Id == WorkSpaceController.WsViewId)
            {
                if (isOffline)
                {
                    helpTagID = 30;
                }
                else
                {
                    // For example, the view workspace online in Live mode gives 37, online in any
                    // other mode gives 45, and offline always gives 30.
                    helpTagID = workroom.WorkSpaceItem.WorkSpaceMode == WorkSpaceMode.Live ? 37 : 45;
                }
            }
            else if (workroom.WorkSpaceItem.Id == WorkSpaceController.AlarmManagementWorkSpaceId)
            {
                helpTagID = 41;
            }
            else if (workroom.WorkSpaceItem.Id == WorkSpaceController.WsReportingId)
            {
                helpTagID = 43;
            }
            else if (workroom.WorkSpaceItem.Id == WorkSpaceController.AccessControlWorkSpaceId)
            {
                helpTagID = 44;
            }
            else if (workroom.WorkSpaceItem.Id == WorkSpaceController.LPRWorkSpaceId)
            {
                helpTagID = 46;
            }
            else if (workroom.WorkSpaceItem.Id == WorkSpaceController.TransactWorkSpaceId)
            {
                helpTagID = 42;
            }
            else if (workroom.WorkSpaceItem.Id == WorkSpaceController.WsCentralizedSearchId)
            {
                helpTagID = 53;
            }
            else if (workroom.WorkSpaceItem.Id == WorkSpaceController.WsExportWorkSpaceId)
            {
                helpTagID = 55;
            }
            else if (workroom.WorkSpaceItem.Id == WorkSpaceController.IncidentManagerWorkSpaceId)
            {
                helpTagID = 57;
            }
            else
            {
                // A workspace id matched by none of the branches falls back to tag 0.
                helpTagID = 0;
            }

            ShowHelp(helpTagID);
        }

        public static void ShowHelp(int helpTagID)
        {
            // Help is attempted whenever the user is not logged in; once logged in, the
            // IsHelpAvailable check decides.
            if (!Application.ControllerManager.ApplicationController.LoggedIn || IsHelpAvailable)
            {
                try
                {
                    // The help manager is resolved at call time rather than held in a field.
                    var helpManager = VideoOS.UI.Common.IoC.DoNotUse.NotRecommendedIoCUtils.ResolveDependency<IHelpManager>(true);
                    helpManager.ShowHelp(helpTagID);
                }
                catch (HelpManagerHelpNotAvailableException exception)
                {
                    Window mainWindow;

                    // The dialog is owned by the WPF window whose native handle equals the
                    // currently active window, so it opens over whichever client window has focus.
                    var activeWindowHandle = NativeMethods.GetActiveWindow();
                    mainWindow = Application.Current?.Windows
                        .OfType<Window>()
                        .SingleOrDefault(window => new WindowInteropHelper(window).Handle == activeWindowHandle);

                    // Falls back to the main window when no application window matches the active
                    // handle; if there is no current application, the owner stays null.
                    mainWindow ??= Application.Current?.MainWindow;

                    // Passes on the online address carried by the exception so the dialog can
                    // point the user to it.
                    HelpNotAvailableDialog.ShowDialog(mainWindow, exception.OnlineUri);
                }
            }
        }

        internal void SignalBookmarkChange(Bookmark bookmark, BookmarkChangeEventArgs.ChangeType type)
        {
            SignalBookmarkChange(bookmark, type, null, null);
        }

        internal void SignalBookmarkChange(Guid deviceId, DateTime timeBegin, DateTime timeEnd, BookmarkChangeEventArgs.ChangeType type)
        {
            // This overload builds the args from a device id and a time range without a Bookmark
            // object, and it passes no previous times.
            BookmarkChangeEvent?.Invoke(this, new BookmarkChangeEventArgs(deviceId, timeBegin, timeEnd, type, null, null));
        }

        /// <summary>
        /// The two-argument overload routes here with null previous times; callers that move a
        /// bookmark supply the old begin and end.
        /// </summary>
        internal void SignalBookmarkChange(Bookmark bookmark, BookmarkChangeEventArgs.ChangeType type, DateTime? previousTimeBegin, DateTime? previousTimeEnd)
        {
            FireBookmarkChangeEvent(bookmark, type, previousTimeBegin, previousTimeEnd);
        }

        internal void SignalProjectFileNameChange(string projectFileName)
        {
            FireProjectFileNameChangeEvent(projectFileName);
        }

        internal void CloseExtensionPlugins()
        {
            // Calls Close on every extension plugin that PluginManager returns for the
            // IExtensionPlugin type.
            foreach (IExtensionPlugin iep in PluginManager.GetPluginsOfType(typeof(IExtensionPlugin), false))
            {
                iep.Close();
            }
        }


        internal void CloseAllLoggers()
        {
            LogSettingsManager.CloseLoggers();
        }

        private static RecorderManager CreateOpticalMediaRecorderManager()
        {
            // The recorder manager logs through a logger with the "Client" category taken from the
            // process-wide telemetry logger factory.
            ILogger logger = VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance.CreateLogger("Client");
            RecorderManager recorderManager = new RecorderManager(logger);

            return recorderManager;
        }

        protected virtual void Dispose(bool disposing)
        {
            // The flag makes cleanup run at most once, and only on the disposing path.
            if (!_disposed & disposing)
            {
                _disposed = true;

                Configuration?.ViewGroupManager.Dispose();
                // Setting Configuration to null through the property detaches the view group
                // handlers and raises ConfigurationChangedEvent to current listeners.
                Configuration = null;
                if (SystemInformation != null)
                {
                    SystemInformation.HardwareMovedEvent -= SystemInformation_HardwareMovedEvent;
                    SystemInformation.Close();
                }

                // Going through the setter also raises SystemInformationChangedEvent, so listeners
                // see the system information become null.
                SystemInformation = null;

                // StateManager is read through its getter, which throws InvalidOperationException
                // when no state manager was ever assigned.
                StateManager.Dispose();
                StateManager = null;

                OptionManager.Dispose();

                PrivacyMaskManager.Dispose();
                PrivacyMaskManager = null;

                _jobManager.Dispose();
                _jobManager = null;

                _edgeRetrievalManager?.Dispose();
                _edgeRetrievalManager = null;

                _manualRecordingManager?.Dispose();
                // Also disposes the shared HideMouseCursor singleton, which is not a member of
                // this controller.
                HideMouseCursor.Instance.Dispose();
            }
        }


        public void Dispose()
        {
            // Runs the managed cleanup path and then tells the garbage collector to skip
            // finalization for this object.
            Dispose(true);

            GC.SuppressFinalize(this);
        }
    }
}
