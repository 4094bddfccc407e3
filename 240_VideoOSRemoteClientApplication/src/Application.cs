/*
 * Runs the client's whole lifecycle from one class. Static setup, LoadPlugins and ShowSplashScreen
 * come first. The constructor then wires controllers, managers, the IoC container and system event
 * handlers, and Start validates resources and the video player before it calls Login. Online
 * logins go through LoginManager and offline logins through OfflineManager; both completion
 * handlers lead into ProceedLoginAsync, which builds the configuration and hands over to
 * CompleteLoginAsync to show the main window. Full configuration reloads fetch on a background
 * task behind a modal progress window and apply the result on the UI thread, while recorder
 * address changes are gathered and applied lazily; Logout and CloseApplication undo the login
 * steps.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Threading;
using System.Xml;
using Autofac;
using Microsoft.Extensions.Logging;
using Microsoft.Win32;
using VideoOS.Common.Telemetry;
using VideoOS.EventServer.Communication;
using VideoOS.LogServer.Communication;
using VideoOS.Platform;
using VideoOS.RemoteClient.Application.Actions;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Common.Permission;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Common.Telemetry;
using VideoOS.RemoteClient.Application.Components.Search;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.Helpers;
using VideoOS.RemoteClient.Application.Controllers.MultiWindowController;
using VideoOS.RemoteClient.Application.Controllers.ViewSelection;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Controllers.WorkroomController;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Data;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.Configuration.LocalSettings;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.RemoteClient.Application.Data.ImageViewer.Wpf;
using VideoOS.RemoteClient.Application.Data.Options;
using VideoOS.RemoteClient.Application.Data.ViewLayouts;
using VideoOS.RemoteClient.Application.Managers;
using VideoOS.RemoteClient.Application.Managers.AuditLog;
using VideoOS.RemoteClient.Application.Managers.AuditLog.ServerLogBodies;
using VideoOS.RemoteClient.Application.Managers.AutomaticRestart;
using VideoOS.RemoteClient.Application.Managers.Export;
using VideoOS.RemoteClient.Application.Managers.FileManagers;
using VideoOS.RemoteClient.Application.Managers.OptionManagers;
using VideoOS.RemoteClient.Application.Managers.StateManagers;
using VideoOS.RemoteClient.Application.Managers.TimeZone;
using VideoOS.RemoteClient.Application.DRARIVEL.Manager;
using VideoOS.RemoteClient.Application.PerformanceCounters;
using VideoOS.RemoteClient.Application.Scripting;
using VideoOS.RemoteClient.Application.UI;
using VideoOS.RemoteClient.Application.UI.Common;
using VideoOS.RemoteClient.Application.UI.Help;
using VideoOS.RemoteClient.Application.UI.Timeline;
using VideoOS.RemoteClient.Common;
using VideoOS.Common.Definition;
using VideoOS.Common.Login;
using VideoOS.RemoteClient.Data;
using VideoOS.RemoteClient.Data.VideoWall;
using VideoOS.Common.SharedComponent.Options;
using VideoOS.UI.Common.WPF.Frontpage;
using VideoOS.UI.Common.WPF.Frontpage.Common;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Toast.Data;
using VideoOS.UI.Common.WPF.Toast.UI;
using VideoOS.RemoteClient.UI.Common.WPF.Utils.Culture;
using VideoOS.UI.Common.WPF.Utils.MessageBox;
using VideoOS.UI.Common.WPF.Utils.RightToLeft;
using VideoOS.UI.Common.WPF.Utils.Threading;
using VideoOS.UI.Common.WPF.VideoPlayer;
using VideoOS.Shared;
using VideoOS.Shared.ServerAPI;
using VideoOS.Shared.ServerAPI.Interface;
using VideoOS.Shared.ServerAPI.Interface.ServerAPI;
using VideoOS.UI.Common.IoC.DoNotUse;
using WorkSpaceState = VideoOS.RemoteClient.Application.Controllers.WorkSpace.WorkSpaceState;
using VideoOS.UI.Common.WPF.Frontpage.ServerLogin;
using PluginDefinition = VideoOS.Platform.PluginDefinition;
using AuthenticationType = VideoOS.Common.AuthenticationType;

namespace VideoOS.RemoteClient.Application
{
	/// <summary>
	/// Main class for the application main entry.
	/// </summary>
	public class Application
	{
		#region variables

		#region private

		/// <summary>
		/// Fixed id of the client message shown when a reload fails. ReloadConfiguration removes a
		/// message with this id before each new attempt, so the error from an earlier attempt
		/// disappears when the next reload starts.
		/// </summary>
		private readonly Guid ReloadConfigurationErrorClientMessageId = new Guid("8D4AF041-427F-4DE6-A6AF-F0F93FF0C347");
		/// <summary>
		/// Unlike the fixed ids around it, this one is created anew for each instance. It tags the
		/// software rendering warning added by UpdateForceSoftwareRenderingMode.
		/// </summary>
		private readonly Guid SoftwareRenderingMessageId = Guid.NewGuid();
		/// <summary>
		/// Command-line argument key. Any value switches the client into offline mode, and the
		/// literal value "true" makes the constructor start with an empty project file name.
		/// </summary>
		private readonly string ProjectFileArgumentName = "ProjectFile";
		/// <summary>
		/// Non-trial licenses that expire in fewer than this many days get a warning after login.
		/// For example, an expiry 10 days away is warned about and one 20 days away is not.
		/// </summary>
		private const int ShowDaysToExpiry = 15;
		/// <summary>
		/// Caps how long Logout waits for the "User logged out" telemetry event to flush.
		/// </summary>
		private const int TelemetryFlushMaximumWaitMilliseconds = 600;
		/// <summary>
		/// Name of the registry value, under the application data key, that overrides the
		/// auto-close timeout of the restore-views dialog in SetUserLoggedOnSessionState.
		/// </summary>
		private static readonly string RESTORE_VIEWS_TIMEOUT = "RestoreViewsTimeout";

        #endregion

        #region internal/protected

        /// <summary>
        /// Local setting keys used both to write window state (SaveUserLoggedOnLocalSettings) and
        /// to read it back at login (LoadUserLoggedOnSessionState). If either key changes, state
        /// saved under the old key is no longer found.
        /// </summary>
        internal static readonly string MainWindowStateSettingsId = "MainWindowState";
        internal static readonly string MultiWindowStateSettingsId = "MultiWindowState";

		/// <summary>
		/// Handling strings within Application.
		/// </summary>
		protected System.Resources.ResourceManager _stringResourceManager;

		/// <summary>
		/// The MainUIComponent
		/// </summary>
		[CanBeNull]
		protected UI.MainUIComponent _mainUIComponent;

		/// <summary>
		/// Host window abstraction passed to the constructor. It receives the title, the minimum
		/// size, the main control and window event subscriptions, and the result of its Close call
		/// drives the non-forced path of CloseApplication.
		/// </summary>
		private readonly VideoOS.UI.Common.IApplicationView _hostView;
		/// <summary>
		/// Static so that the static helpers (recorder reload checks, session state restore,
		/// warnings) can reach it. The constructor copies it into the public ControllerManager
		/// property, and ShutdownControllerManager clears only this field.
		/// </summary>
		private static IControllerManager _controllerManager = null;
		/// <summary>
		/// Arguments hashtable.
		/// </summary>
		protected static Utilities.CommandLine.Arguments _arguments;
		/// <summary>
		/// The common logger instance. 
		/// </summary>
		protected static ILogger _logger;
		/// <summary>
		/// Logged on session state.
		/// </summary>
		protected UserLoggedOnSessionState _userLoggedOnSessionState;
		/// <summary>
		/// Logged on session state.
		/// </summary>
		protected class UserLoggedOnSessionState
		{
			/// <summary>
			/// Contains info about the state of the views.
			/// </summary>
			public XmlDocument MultiWindowStateInfo { get; set; }
			/// <summary>
			/// Contains info about the state of the main window (with the exception that tabs aren't saved here).
			/// </summary>
			public XmlDocument MainWindowStateInfo { get; set; }
		}
		/// <summary>
		/// The Query Configuration Changes object too keep track on changes between the Smart Client and the server.
		/// </summary>
		internal QueryConfigurationChanges _queryConfigurationChanges;
		/// <summary>
		/// List of recorder info that can cause a reload.
		/// </summary>
		protected List<RecorderFailoverInfo> _recorderInfoReloadList;
		/// <summary>
		/// Is a async config reload in progress
		/// </summary>
		protected bool _asyncConfigReloadInProgress;
        /// <summary>
        /// True if we have done a login.
        /// </summary>
        protected bool _loggedIn;

		/// <summary>
		/// Set only while a synchronous reload waits in ShowDialog. Whichever of
		/// ReloadConfigurationEnded or ReloadConfiguration's finally block runs first closes the
		/// window and clears the field, so the other one finds null.
		/// </summary>
		private UI.Common.ReloadConfigurationProgressWindow _reloadConfigurationProgressWindowWPF;
		/// <summary>
		/// Guards ReloadConfiguration against re-entry. The catch blocks clear it on failure; on
		/// the success path a ContextIdle dispatcher callback queued from ReloadConfigurationEnded
		/// clears it.
		/// </summary>
		private bool _reloadConfigurationInProgress;
		/// <summary>
		/// Hidden WinForms form that UpdateDummyWinformWindowPosition keeps centred over the WPF
		/// main window.
		/// </summary>
		private DummyWinFormWindow _dummyWinFormWindow;
        /// <summary>
        /// Static because ShowSplashScreen creates it before any Application instance exists. The
        /// constructor passes it to OfflineManager and Login passes it to LoginManager, so it is
        /// still null in those calls if ShowSplashScreen has not run first.
        /// </summary>
        private static FrontPageModel _frontPageModel;
		/// <summary>
		/// Script loaded from the "script" argument in Login. Its login values are used at once,
		/// while its body is compiled and executed only later, in CompleteLoginAsync.
		/// </summary>
		private ScriptEngine _startupScript;
		private string _startupScriptPath;

		/// <summary>
		/// Fixed id of the warning shown when a startup script body is skipped because runtime
		/// compilation is disabled.
		/// </summary>
		private static readonly Guid StartupScriptNotExecutedMessageId = new Guid("6C1E2C9B-6B1A-4B0F-9F0D-3A9E2E7B5D2A");
        /// <summary>
        /// Records whether TimeBeginPeriod succeeded, so DisableHighResolutionTimers calls
        /// TimeEndPeriod only after a successful TimeBeginPeriod and only once.
        /// </summary>
        private bool _highResolutionTimersEnabled;

		/// <summary>
		/// Manager for coordinating restart logic.
		/// </summary>
		[NotNull]
		private static RestartManager _restartManager;

		/// <summary>
		/// LoginStarted restarts it when the login screen is shown, and the end of
		/// CompleteLoginAsync reads it to log the total login time. It is static so the host can
		/// start it before the instance exists.
		/// </summary>
		private static readonly Stopwatch _loginTimeStopwatch = new Stopwatch();
		/// <summary>
		/// Resolved from the container in the constructor and closed during Logout.
		/// </summary>
		private readonly ToastsViewModel _toastsViewModel;
		/// <summary>
		/// Created at the end of the constructor but initialized only on the offline Login path.
		/// The offline telemetry manager in ProceedLoginAsync is built with this instance.
		/// </summary>
		[CanBeNull] 
		private TelemetryOfflineEnabler _telemetryOfflineEnabler;
		/// <summary>
		/// Created in the constructor. Its named counters, LoginTime and
		/// FetchConfigurationViewTime, are finished during login and during a reload.
		/// </summary>
		internal IPerformanceProbesManager _performanceProbesManager;
		/// <summary>
		/// Built by the constructor only after the application module and the plugin registrations
		/// are added. It resolves the privacy mask, help, toast, toasts view model and search
		/// managers, and CloseApplication disposes it.
		/// </summary>
		private IContainer _container;

		/// <summary>
		/// Runs once, before the class is first used. LogSettingsManager is initialized before the
		/// FileManager is created, and that FileManager lets ApplicationSettings and
		/// TelemetrySettings work during early startup. The constructor later re-initializes both
		/// settings types with the file manager it picks for online or offline mode.
		/// </summary>
		static Application()
        {
	        Version = new SmartClientVersion();
            // Early initialize one setting type used at startup
	        LogSettingsManager.Initialize();

	        // Early initialize other settings used at startup. Must be called after LogSettingsManager.Initialize()
	        var _ = new FileManager();
			ApplicationSettings.Init(_);
			TelemetrySettings.Init(_);
		}

		#endregion

		#endregion

		#region Utilities for application
		/// <summary>
		/// Arguments hashtable
		/// </summary>
		public static Utilities.CommandLine.Arguments Arguments
		{
			get
			{
				return _arguments;
			}

			set
			{
				_arguments = value;
			}
		}

		/// <summary>
		/// An object that handles restart logic
		/// </summary>
		[NotNull]
		internal static RestartManager RestartManager
		{
			get { return _restartManager; }
		}

		/// <summary>
		/// Front page model created by ShowSplashScreen; null before that call.
		/// </summary>
		internal static FrontPageModel FrontPageModel
		{
			get
			{
				return _frontPageModel;
			}
		}

		/// <summary>
		/// Return the logger instance
		/// </summary>
		public static ILogger Logger
		{
			get { return _logger; }
		}

		/// <summary>
		/// Version object for the client
		/// </summary>
		public static SmartClientVersion Version { get; private set; }

		/// <summary>
		/// Casts the interface's ApplicationController to the concrete type to reach members that
		/// are not on the interface. It throws if _controllerManager is null or holds another
		/// implementation, so it only works between its creation in the constructor and
		/// ShutdownControllerManager.
		/// </summary>
		private static Controllers.ApplicationController.ApplicationController MainApplicationController
		{
			get
			{
				return (Controllers.ApplicationController.ApplicationController)_controllerManager.ApplicationController;
			}
		}

		#endregion
		#region MainWindow
		/// <summary>
		/// Returns the current controller manager 
		/// </summary>
		[NotNull]
		public static IControllerManager ControllerManager { get; internal set; }

		/// <summary>
		/// Return the current MainWindow if one exist.
		/// </summary>
		[CanBeNull]
		public static Controllers.WindowManager.IMainWindowManager MainWindowManager
		{
			// The null-conditional covers only a missing controller manager. After the controller
			// closes the main UI window manager, this can still return null, which
			// CloseMainUIWindowManager checks.
			get { return ControllerManager?.MultiWindowController.MainUIWindowManager; }
		}
		#endregion

		#region Invoke login
		/// <summary>
		/// Shall be called from the calling executing when the login window is shown to setup the timer to use for
		/// measuring performance when a user logs in.
		/// </summary>
		public static void LoginStarted()
		{
			// Uses Restart, not Start, so each login measures from its own login screen instead of
			// adding to the time of an earlier one.
			_loginTimeStopwatch.Restart();
		}
		#endregion

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="hostView"></param>
		public Application(VideoOS.UI.Common.IApplicationView hostView)
		{
			// The logger is created first because every later step, including the path length
			// check, may log.
			_logger = VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance.CreateLogger("Client");
			_logger?.LogInformation("Application started. ({Version})", Version);

			// Warned about at startup because this setting lets CompleteLoginAsync compile and run
			// the startup script body.
			if (ClientApplicationConfiguration.StartupScript_AllowRuntimeCompilation)
			{
				_logger?.LogWarning("Startup script runtime compilation is enabled ({AppSettingName}=true): startup scripts are compiled and executed in the current user's context.", "StartupScript_AllowRuntimeCompilation");
			}

			// Debug prints for longest path.
			var currentDirPaths = Directory.EnumerateFiles(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "*", SearchOption.AllDirectories);
			// Picks the longest file path under the application folder and all its subfolders for
			// the limit check below.
			var longestPath = currentDirPaths.OrderByDescending(p => p.Length).First();
			_logger?.LogDebug("Longest path is {LongestPathLength} chars: '{LongestPath}'", longestPath.Length, longestPath);

			// Startup stops with ApplicationPathTooLongException when the longest path reaches the
			// configured limit. Equality already fails: a limit of 260 rejects a path of exactly
			// 260 characters.
			if (longestPath.Length >= ClientApplicationConfiguration.MaxApplicationPathLimit)
			{
				var formattedString = string.Format(CultureInfo.CurrentCulture, resources.Strings.MaxPathLimitExceededExceptionMessage, Controllers.OemResourceController.Instance.ProductNameString);
				throw new ApplicationPathTooLongException(FormattableString.Invariant($"Max path ({ClientApplicationConfiguration.MaxApplicationPathLimit}) exceeded: '{longestPath}' ({longestPath.Length})"), formattedString);
			}

			// Apply the global theme to every WPF window when it is loaded
			EventManager.RegisterClassHandler(typeof(Window), FrameworkElement.LoadedEvent, new RoutedEventHandler(OnWindowLoaded));

			// The static field and the public property hold the same controller manager, and
			// MainApplicationController below reads it through the field.
			_controllerManager = new Controllers.ControllerManager.ControllerManager();
			ControllerManager = _controllerManager;

			// Offline mode depends only on whether the ProjectFile argument is present, and the
			// flag is set before the file and offline managers are created.
			MainApplicationController.IsOffline = Arguments[ProjectFileArgumentName] != null;

			// Init performance counter
			_performanceProbesManager = new PerformanceProbesManager(Logger);

			// Online mode uses a plain FileManager. Both branches create an OfflineManager with
			// the front page model set by ShowSplashScreen.
			if (Arguments[ProjectFileArgumentName] == null)
			{
				MainApplicationController.FileManager = new FileManager();
				_controllerManager.ApplicationController.OfflineManager = new OfflineManager(_controllerManager, _frontPageModel);
			}
			else
			{
				// Appends the application's bin subfolder after all existing PATH entries. The
				// change applies to this process only and is not persisted.
				string executingPath = string.Format(CultureInfo.InvariantCulture, "{0};{1}", 
					Environment.GetEnvironmentVariable("PATH"), 
					Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "bin"));
				Environment.SetEnvironmentVariable("PATH", executingPath, EnvironmentVariableTarget.Process);

				// Offline situation
				string fileName = Arguments[ProjectFileArgumentName];
				// A literal "true" value and a file that does not exist both lead to an empty file
				// name; only the missing-file case shows a warning first.
				if (fileName == "true")
				{
					// Product folder set as project file argument. Open project file selection screen.
					fileName = string.Empty;
				}
				else if (!File.Exists(fileName))
				{
					// Project file does not exists. Open project file screen.
					WpfMessageBox.Show(null, resources.Strings.ProjectFileDoesNotExists, resources.Strings.ProjectFileDoesNotExistsCaption, WpfMessageBoxButton.OK, WpfMessageBoxImage.Warning);
					fileName = string.Empty;
				}
				FileManagerOffline fileManagerOffline = new FileManagerOffline(fileName, _controllerManager);
				MainApplicationController.FileManager = fileManagerOffline;
				_controllerManager.ApplicationController.OfflineManager = new OfflineManager(_controllerManager, _frontPageModel);
				// If loading fails, the manager is replaced by one with an empty file name and
				// loaded again. An exception from that second LoadProject propagates out of the
				// constructor.
				try
				{
					fileManagerOffline.LoadProject();
				}
				catch (Exception loadProjectException)
				{
					_logger?.LogError("Error loading project file, exception={ExceptionMessage}", loadProjectException.Message);
					// Failures of type OfflineFipsAlgorithmException are only logged here, without
					// the generic project error dialog.
					if (!(loadProjectException is OfflineFipsAlgorithmException))
					{
						var windowForFIPSDialog = hostView as Window;
						WpfMessageBox.Show(windowForFIPSDialog, resources.Strings.ProjectFileError, resources.Strings.ProjectFileErrorTitle, WpfMessageBoxButton.OK, WpfMessageBoxImage.Error);
					}
					fileName = string.Empty;
					fileManagerOffline = new FileManagerOffline(fileName, _controllerManager);
					MainApplicationController.FileManager = fileManagerOffline;
					fileManagerOffline.LoadProject();
				}
			}

			// Both settings managers follow option changes from the option manager owned by the
			// application controller.
			LogSettingsManager.SubscribeToOptionManager(_controllerManager.ApplicationController.OptionManager);
			SmartMapTransientStateSettingsManager.SubscribeToOptionManager(_controllerManager.ApplicationController.OptionManager);

			//Re-init
			ApplicationSettings.Init(_controllerManager.ApplicationController.FileManager);
			TelemetrySettings.Init(_controllerManager.ApplicationController.FileManager);

			// Setup TimeZone Manager
			var timeZoneManager = new TimeZoneManager(_controllerManager);
			// The time zone manager is initialized before it is handed to the application module,
			// so the container built below receives a ready instance.
			timeZoneManager.Initialize();
			MainApplicationController.TimeZoneManager = timeZoneManager;

			// Registers the application module before the plugin registrations and before
			// BuildContainer below, together with the controller manager, probes, option manager
			// and time zone manager it needs.
			AutofacContainer.AddModules(new ApplicationModule(_controllerManager, _performanceProbesManager, _controllerManager.ApplicationController.OptionManager, timeZoneManager));

			// These static SystemEvents subscriptions keep the instance reachable until
			// CloseApplication removes them.
			SystemEvents.SessionEnded += SystemEvents_SessionEnded;
			SystemEvents.PowerModeChanged += SystemEvents_PowerModeChanged;
			SystemEvents.SessionSwitch += SystemEvents_SessionSwitch;
			SystemEvents.DisplaySettingsChanged += SystemEvents_DisplaySettingsChanged;

			// Enabled here and disabled in CloseApplication. The flag set inside keeps the two
			// calls paired.
			EnableHighResolutionTimers();

			// Only windows that are already open get the flow direction here. OnWindowLoaded
			// handles windows loaded later, but it applies only the theme style, not the flow
			// direction.
			foreach (Window window in System.Windows.Application.Current.Windows)
			{
				ApplyApplicationSettingsTo(window);
			}

			// Sets flow direction, XAML language and UI culture from the selected language before
			// the resources and UI strings below are created.
			RtlUtility.SelectedFlowDirection = Common.LanguageControl.SelectedFlowDirection;
			LanguageUtility.SelectedLanguageName = XmlLanguage.GetLanguage(Common.LanguageControl.SelectedLanguage.Name);
			Thread.CurrentThread.CurrentUICulture = Common.LanguageControl.SelectedLanguage;

			// The application data path check runs only online. When it fails, the process exits
			// at once with code 0 and the rest of startup is skipped.
			if (!_controllerManager.ApplicationController.IsOffline)
			{
				var applicationDataPathChecker = new ApplicationDataPathChecker();
				if (!applicationDataPathChecker.CheckAppData())
				{
					Environment.Exit(0);
				}
			}
			// Clears all action groups before the actions below are initialized and attached.
			ActionGroupManager.ClearAllGroups();

			var executingAssembly = Assembly.GetExecutingAssembly();
			var executingAssemblyName = executingAssembly.GetName().Name;
			// The resource base name is the executing assembly's name plus ".resources.Strings",
			// so renaming the assembly changes where strings are looked up.
			_stringResourceManager = new System.Resources.ResourceManager(executingAssemblyName + ".resources.Strings", executingAssembly);

			// Logout detaches each of these actions again, so attach and detach calls come in
			// pairs.
			ActionsManager.Init(_controllerManager);
			ViewAction.AttachControllerManager(_controllerManager);
			OutputAction.AttachEvents();
			EventAction.AttachControllerManager(_controllerManager);
			PresetAction.AttachControllerManager(_controllerManager);
			DRARIVELClientAction.AttachEvents();

			_hostView = hostView;
			_hostView.SetMinimumSize(700, 400);

			// This LogServiceManager serves the time before login; ProceedLoginAsync replaces it
			// with a new one.
			LogServiceManager logServiceManager = new LogServiceManager(_controllerManager);
			MainApplicationController.LogServiceManager = logServiceManager;

			MainApplicationController.AuditLogServiceManager = new AuditLogServiceManager();
			MainApplicationController.StateManager = new StateManager(_controllerManager);
			MainApplicationController.ExportManager = new ExportManager(_controllerManager);
			// Each plugin of type IIocContainerInitialization that LoadPlugins loaded adds its
			// registrations here, before the container is built; plugins loaded after this loop
			// are not included.
			foreach (CommonUtility.Plugin.IIocContainerInitialization iocContainerInitialization in CommonUtility.Plugin.PluginManager.GetPluginsOfType(typeof(CommonUtility.Plugin.IIocContainerInitialization)))
			{
				iocContainerInitialization.Initialize();
			}
			// From here on the registrations are fixed, and the managers below are resolved from
			// this container.
			_container = AutofacContainer.BuildContainer();
			var privacyMaskManager = _container.Resolve<IPrivacyMaskManager>();
			_controllerManager.ApplicationController.PrivacyMaskManager = privacyMaskManager;
			var helpManager = _container.Resolve<IHelpManager>();
			// The title is the OEM company name, a space, and the product name.
			_hostView.Title = Controllers.OemResourceController.Instance.CompanyNameString + " " + Controllers.OemResourceController.Instance.ProductNameString;

			// Checked once at startup and again on every session switch.
			UpdateForceSoftwareRenderingMode();

			// The form is shown and then hidden at once. Its position follows the host window only
			// after CreateMainUIWindowManager subscribes the move and resize handlers.
			_dummyWinFormWindow = new DummyWinFormWindow();
			_dummyWinFormWindow.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			_dummyWinFormWindow.Show();
			_dummyWinFormWindow.Visible = false;

			// Before logged on is ok
			MainApplicationController.ToastManager = _container.Resolve<IToastManager>();

			_toastsViewModel = _container.Resolve<ToastsViewModel>();

			// These controller events start reloads, save view groups and restart offline. The
			// last two attach and detach the per-window handlers when main window managers are
			// created and destroyed.
			_controllerManager.ApplicationController.ViewGroupModifiedEvent += ApplicationController_ViewGroupModifiedEvent;
			_controllerManager.ApplicationController.ReloadConfigurationEvent += ApplicationController_ReloadConfigurationEvent;
			_controllerManager.ApplicationController.ReloadConfigurationAsyncEvent += ApplicationController_ReloadConfigurationAsyncEvent;
			_controllerManager.ApplicationController.OfflineManager.LogoutRestartEvent += OfflineManager_LogoutRestartEvent;
			_controllerManager.MultiWindowController.MainUIWindowManagerCreatedEvent += MultiWindowController_MainUIWindowManagerCreatedEvent;
			_controllerManager.MultiWindowController.MainUIWindowManagerDestroyedEvent += MultiWindowController_MainUIWindowManagerDestroyedEvent;
			// Created once here and disposed in Logout.
			_queryConfigurationChanges = new QueryConfigurationChanges(_controllerManager);
			SCEnvironmentManager.Initialize();
			((SCClientControl)ClientControl.Instance).SetFlowDirection(Common.LanguageControl.SelectedFlowDirection);

			var jobManager = new JobManager();
			MainApplicationController.JobManager = jobManager;

			_restartManager = new RestartManager(_controllerManager, Common.LanguageControl.SelectedLanguage);
			// The job manager is registered with the restart manager as a logout preventer, and
			// CanLogout consults the restart manager's PreventsLogout flag.
			_restartManager.RegisterLogoutPreventer(jobManager);
			// While logout is prevented, idle handling is also disabled; see the handler below.
			_restartManager.PreventsLogoutStateChanged += restartManager_PreventsLogoutStateChanged;

			var searchManager = _container.Resolve<ISearchManager>();
			// Started without awaiting, so search initialization continues while the constructor
			// goes on.
			searchManager.InitializeAsync();

			// Created for both modes; only the offline Login path calls its Initialize.
			_telemetryOfflineEnabler = new TelemetryOfflineEnabler(Controllers.OemResourceController.Instance.IsOem);
		}

		/// <summary>
		/// Sets the window's flow direction from the selected language. Any exception from the
		/// setter is swallowed so one window cannot stop startup.
		/// </summary>
		private void ApplyApplicationSettingsTo(Window window)
		{
			try
			{
				window.FlowDirection = Common.LanguageControl.SelectedFlowDirection;
			}
			catch
			{
			}
		}

		/// <summary>
		/// Size and location changes of the host both re-centre the hidden WinForms form.
		/// </summary>
		private void HostView_SizeChanged(object sender, EventArgs e)
		{
			UpdateDummyWinformWindowPosition();
		}
		private void HostView_LocationChanged(object sender, EventArgs e)
		{
			UpdateDummyWinformWindowPosition();
		}
		/// <summary>
		/// Centres the hidden form on the main window's screen rectangle. For example, Left 100 and
		/// Right 900 give Left 500, and Top 50 and Bottom 650 give Top 350. Nothing happens while
		/// there is no WPF main window.
		/// </summary>
		private void UpdateDummyWinformWindowPosition()
		{
			Window mainWindow = System.Windows.Application.Current.MainWindow; // Important this is called after wpf window is shown
			if (mainWindow != null)
			{
				NativeMethods.RECT rect = NativeMethods.GetWindowRectangle(mainWindow);

				_dummyWinFormWindow.Top = Convert.ToInt32(rect.Top + ((rect.Bottom - rect.Top) / 2));
				_dummyWinFormWindow.Left = Convert.ToInt32(rect.Left + ((rect.Right - rect.Left) / 2));
			}
		}

		/// <summary>
		/// Idle handling is allowed only while nothing prevents logout.
		/// </summary>
		private void restartManager_PreventsLogoutStateChanged(object sender, PreventsLogoutStateChangedEventArgs e)
		{
			_controllerManager.ApplicationController.IdleController.CanIdle = !e.PreventsLogout;
		}

		/// <summary>
		/// Ensure that all windows have the global theme applied.
		/// </summary>
		private void OnWindowLoaded(object sender, RoutedEventArgs e)
		{
			var window = sender as Window;
			if (window != null && window.Style == null)
			{
				window.Style = (Style)System.Windows.Application.Current.FindResource(typeof(Window));
			}
		}

		#region Event

		/// <summary>
		/// Occurs when the client and all windows are closed
		/// </summary>
		public static event EventHandler ApplicationClosedEvent = (a, b) => { };

		/// <summary>
		/// Is async config reload in progress
		/// </summary>
		public bool AsyncConfigReloadInProgress
		{
			get { return _asyncConfigReloadInProgress; }
		}

		#endregion Event

		#region Plugins
		/// <summary>
		/// Loaded plugins
		/// </summary>
		internal static ICollection LoadedPlugins
		{
			get { return CommonUtility.Plugin.PluginManager.LoadedPlugins; }
		}

		/// <summary>
		/// Loaded legacy plugins
		/// </summary>
		internal static ICollection LoadedPlatformPlugins
		{
			// The as cast gives null when the platform's collection of plugin definitions does not
			// implement ICollection.
			get { return Platform.EnvironmentManager.Instance.AllPluginDefinitions as ICollection; }
		}

		#endregion Plugins

		#region WindowEventHandlers
		/// <summary>
		/// Copies the window manager's state into PersistWindowState for saving. Fullscreen is
		/// stored as Maximized plus Fullscreen = true, which SetPersistedWindowState reverses by
		/// checking Fullscreen first. An unknown state throws.
		/// </summary>
		private void MainWindowManager_WindowStateChangedEvent(object sender, EventArgs e)
		{
			switch (MainWindowManager.WindowState)
			{
				case Controllers.WindowManager.WindowStates.Normal:
					MainWindowManager.PersistWindowState.WindowState = Common.PersistWindowState.WindowStates.Normal;
					MainWindowManager.PersistWindowState.Fullscreen = false;
					break;
				case Controllers.WindowManager.WindowStates.Minimized:
					MainWindowManager.PersistWindowState.WindowState = Common.PersistWindowState.WindowStates.Minimized;
					MainWindowManager.PersistWindowState.Fullscreen = false;
					break;
				case Controllers.WindowManager.WindowStates.Maximized:
					MainWindowManager.PersistWindowState.WindowState = Common.PersistWindowState.WindowStates.Maximized;
					MainWindowManager.PersistWindowState.Fullscreen = false;
					break;
				case Controllers.WindowManager.WindowStates.FullScreen:
					MainWindowManager.PersistWindowState.WindowState = Common.PersistWindowState.WindowStates.Maximized;
					MainWindowManager.PersistWindowState.Fullscreen = true;
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}
		}

		private void MainWindowManager_BringToFrontEvent(object sender, EventArgs e)
		{
			BringToFront();
		}
		#endregion

		/// <summary>
		/// Forwards the requested fetch type to the synchronous, modal reload.
		/// </summary>
		private void ApplicationController_ReloadConfigurationEvent(object sender, ReloadConfigurationEventArgs e)
		{
			ReloadConfiguration(e.FetchType);
		}

		/// <summary>
		/// Forwards server change notifications to the recorder-only update path.
		/// </summary>
		private void ApplicationController_ReloadConfigurationAsyncEvent(object sender, ReLoadConfigurationAsyncEventArgs e)
		{
			ReLoadConfigurationAsync(e.Changes);
		}

		private void MainUIComponent_LoginLogoutEvent(object sender, EventArgs e)
		{
			LogoutLogin();
		}

		/// <summary>
		/// Saves all local settings whenever any of them changes.
		/// </summary>
		private void LocalSettingManager_SettingsChangedEvent(object sender, EventArgs e)
		{
			_controllerManager.ApplicationController.Configuration.LocalSettingManager.SaveSettings();
		}

		/// <summary>
		/// View groups are saved on every change except when the event's custom data marks the
		/// group as just loaded. Events whose custom data is not a ViewGroupChangedInfo are always
		/// saved.
		/// </summary>
		private void ApplicationController_ViewGroupModifiedEvent(object sender, VideoOS.RemoteClient.Application.Controllers.ViewSelection.ViewGroupEventArgs e)
		{
			var viewGroupChangedInfo = e.CustomData as Controllers.ApplicationController.ViewGroupChangedInfo;
			if (viewGroupChangedInfo != null)
			{
				if (viewGroupChangedInfo.JustLoaded == false)
				{
					ControllerManager.ApplicationController.Configuration.ViewGroupManager.SaveViewGroup(e.ViewGroup);
				}
			}
			else
			{
				ControllerManager.ApplicationController.Configuration.ViewGroupManager.SaveViewGroup(e.ViewGroup);
			}
		}

		/// <summary>
		/// This handler and the three workroom and workspace handlers below apply a deferred
		/// recorder update. When ReLoadConfigurationAsync has left a pending list and no update is
		/// running, the next view, workroom or workspace change calls
		/// ReLoadConfigurationAsyncActivate.
		/// </summary>
		private void WindowViewSelection_SelectedViewChanged(object sender, VideoOS.RemoteClient.Application.Controllers.ViewSelection.SelectedViewChangedEventArgs e)
		{
			if (_recorderInfoReloadList != null && !_asyncConfigReloadInProgress)
			{
				ReLoadConfigurationAsyncActivate();
			}
		}

		/// <summary>
		/// Walks to the root of the item's parent chain and reports whether that root is a
		/// read-only ViewGroup. An item without a parent is its own root. For item C under B under
		/// root A, the loop starts at B and stops at A.
		/// </summary>
		private bool IsTemporaryItem([NotNull] ConfigurationItemBase item)
		{
			var configurationItemBase = item.Parent ?? item;
			for (; configurationItemBase.Parent != null; configurationItemBase = configurationItemBase.Parent)
			{
			}
			var temporaryItem = configurationItemBase as ViewGroup;
			var flag = temporaryItem != null && temporaryItem.ReadOnly;
			return flag;
		}

		/// <summary>
		/// Attaches the per-window handlers when a main window manager is created. The destroyed
		/// handler below removes exactly the same set, so the two lists change together.
		/// </summary>
		private void MultiWindowController_MainUIWindowManagerCreatedEvent(object sender, MainUIWindowManagerCreatedEventArgs e)
		{
			e.MainWindowManager.WindowStateChangedEvent += MainWindowManager_WindowStateChangedEvent;
			e.MainWindowManager.BringToFrontEvent += MainWindowManager_BringToFrontEvent;
			e.MainWindowManager.WorkroomController.SelectedWorkroomChanged += WorkroomController_SelectedWorkroomChanged;
			e.MainWindowManager.WorkroomController.WorkroomAdded += WorkroomController_WorkroomAdded;
			e.MainWindowManager.WorkroomController.WorkroomRemoved += WorkroomController_WorkroomRemoved;
			e.MainWindowManager.WindowViewSelection.SelectedViewChanged += WindowViewSelection_SelectedViewChanged;

		}

		private void MultiWindowController_MainUIWindowManagerDestroyedEvent(object sender, MainUIWindowManagerDestroyedEventArgs e)
		{
			e.MainWindowManager.WindowStateChangedEvent -= MainWindowManager_WindowStateChangedEvent;
			e.MainWindowManager.BringToFrontEvent -= MainWindowManager_BringToFrontEvent;
			e.MainWindowManager.WorkroomController.SelectedWorkroomChanged -= WorkroomController_SelectedWorkroomChanged;
			e.MainWindowManager.WorkroomController.WorkroomAdded -= WorkroomController_WorkroomAdded;
			e.MainWindowManager.WorkroomController.WorkroomRemoved -= WorkroomController_WorkroomRemoved;
			e.MainWindowManager.WindowViewSelection.SelectedViewChanged -= WindowViewSelection_SelectedViewChanged;
		}

		/// <summary>
		/// Each added workroom's workspace controller gets the state and mode handlers that can
		/// apply a pending recorder update. The removed handler detaches them again.
		/// </summary>
		private void WorkroomController_WorkroomAdded(object sender, WorkroomAddedEventArgs e)
		{
			e.AddedWorkroom.WorkSpaceController.WorkSpaceStateChangedEvent += WorkSpaceController_WorkSpaceStateChangedEvent;
			e.AddedWorkroom.WorkSpaceController.WorkSpaceModeChanged += WorkSpaceController_WorkSpaceModeChanged;
		}

		private void WorkroomController_WorkroomRemoved(object sender, WorkroomRemovedEventArgs e)
		{
			e.RemovedWorkroom.WorkSpaceController.WorkSpaceStateChangedEvent -= WorkSpaceController_WorkSpaceStateChangedEvent;
			e.RemovedWorkroom.WorkSpaceController.WorkSpaceModeChanged -= WorkSpaceController_WorkSpaceModeChanged;
		}

		private void WorkSpaceController_WorkSpaceStateChangedEvent(object sender, WorkSpaceStateEventArgs e)
		{
			if (_recorderInfoReloadList != null && !_asyncConfigReloadInProgress)
			{
				ReLoadConfigurationAsyncActivate();
			}
		}

		private void WorkSpaceController_WorkSpaceModeChanged(object sender, WorkSpaceModeChangeEventArgs e)
		{
			if (_recorderInfoReloadList != null && !_asyncConfigReloadInProgress)
			{
				ReLoadConfigurationAsyncActivate();
			}
		}

		private void WorkroomController_SelectedWorkroomChanged(object sender, SelectedWorkroomChangedEventArgs e)
		{
			if (_recorderInfoReloadList != null && !_asyncConfigReloadInProgress)
			{
				ReLoadConfigurationAsyncActivate();
			}
		}

		/// <summary>
		/// Selects the main window when the host is activated, except while
		/// IsMousePressedOverLinkedTimeline reports a left-button press over the timeline with a
		/// detached linked window selected.
		/// </summary>
		private void HostView_Activated(object sender, EventArgs e)
		{
			if (!IsMousePressedOverLinkedTimeline(_controllerManager.MultiWindowController.GetGlobalSelectedWindowManager()))
			{
				_controllerManager.MultiWindowController.SelectWindow(MainWindowManager);
			}
		}

		/// <summary>
		/// Offline restart request; passes on the project file to open after the restart.
		/// </summary>
		private void OfflineManager_LogoutRestartEvent(object sender, OfflineRestartEventArgs e)
		{
			LogoutLogin(e.ProjectFile);
		}

		/// <summary>
		/// A system logoff or shutdown only notifies the environment manager; no application logout
		/// runs here.
		/// </summary>
		private void SystemEvents_SessionEnded(object sender, SessionEndedEventArgs e)
		{
			_logger.LogInformation("User is logging off or shutting down the system");
			SCEnvironmentManager.SmartClientLoggedOff();
		}

		/// <summary>
		/// An async void handler. On resume it logs in again through the server command controller,
		/// passing the unsecure-connection manager's answer on whether the user allows an unsecure
		/// connection. Suspend is only logged, and other modes are ignored.
		/// </summary>
		private async void SystemEvents_PowerModeChanged(object sender, PowerModeChangedEventArgs e)
		{
			try
			{
				switch (e.Mode)
				{
					case PowerModes.Resume:
						_logger.LogInformation("User resume the system!");
						IAllowUnsecureConnectionManager allowUnsecureConnectionManager = new AllowUnsecureConnectionManager(LoginUserActionRequiredDialogType.AllowUnsecureConnection);
						await _controllerManager.ServerCommandController.LoginAsync(allowUnsecureConnectionManager.DetermineUserAllowsUnsecureConnection(), CancellationToken.None);
						
						break;
					case PowerModes.Suspend:
						_logger.LogInformation("User suspend the system!");
						break;
				}
			}
			catch (Exception)
			{
				throw;
			}
		}

		private void SystemEvents_SessionSwitch(object sender, SessionSwitchEventArgs e)
		{
			UpdateForceSoftwareRenderingMode();
		}

		/// <summary>
		/// Check if rendering mode is changed
		/// </summary>
		public void UpdateForceSoftwareRenderingMode()
		{
			// GetSystemMetrics with the remote session index is non-zero inside a remote desktop
			// session. Then rendering for the whole process is forced to software and a warning is
			// added. A local session leaves the mode unchanged, so switching back does not restore
			// hardware rendering.
			bool isRemoteRendering = NativeMethods.GetSystemMetrics(NativeMethods.SmRemotesession);
			if (isRemoteRendering)
			{
				RenderOptions.ProcessRenderMode = RenderMode.SoftwareOnly;
				_controllerManager.ClientMessageController.AddMessage(
					string.Format(CultureInfo.CurrentCulture, resources.Strings.SoftwareRenderingWarning, Controllers.OemResourceController.Instance.ProductNameString),
					ClientMessagePriority.Normal, SoftwareRenderingMessageId);
			}
		}

		private void SystemEvents_DisplaySettingsChanged(object sender, EventArgs e)
		{
			// Refreshes the controller's primary and secondary screen information after any change
			// to the display settings.
			_controllerManager.MultiWindowController.UpdatePrimaryAndSecondaryScreenInfo();
		}

		/// <summary>
		/// Shows the splash screen
		/// </summary>
		public static void ShowSplashScreen()
		{
			// Must run before the constructor, because it creates the static front page model that
			// the constructor and Login pass on. It loads the dark theme dictionary from a pack
			// URI, fills in branding and build information, shows the splash sub-view and hooks
			// help only when help is available.
			SplashViewModel splashViewModel = new SplashViewModel();
			splashViewModel.CopyrightText = Controllers.OemResourceController.Instance.CopyrightString;

			_frontPageModel = new FrontPageModel();
            _frontPageModel.ThemeDictionary = new ResourceDictionary {Source = new Uri("pack://application:,,,/VideoOS.Common.UIThemes;component/Themes/Dark/DefaultDarkClientSkinDictionary.xaml")};
			_frontPageModel.BackgroundImage = Controllers.OemResourceController.Instance.FrontpageBackgroundImage;
			_frontPageModel.ProductImage = Controllers.OemResourceController.Instance.FrontpageProductNameImage;
			_frontPageModel.BuildNumber = Version.ToString();
			_frontPageModel.BuildInfoClipboardText = Common.BuildInfoText.Compose();
			_frontPageModel.SubViewModel = splashViewModel;

			if (ClientApplicationConfiguration.HelpAvailable)
			{
				_frontPageModel.HelpRequestEvent += _frontPageModel_HelpRequestEvent;
			}
			string title = string.Format(CultureInfo.CurrentCulture, "{0} {1}", Controllers.OemResourceController.Instance.CompanyNameString, Controllers.OemResourceController.Instance.ProductNameWithVersionDisplayString);
			_frontPageModel.Title = title;
			_frontPageModel.Show();
		}

		private static void _frontPageModel_HelpRequestEvent(object sender, HelpRequestedEventArgs e)
		{
			// Passes the front page's help tag straight to the application controller's help
			// display.
			Controllers.ApplicationController.ApplicationController.ShowHelp(e.TagID);
		}

		/// <summary>
		/// Load plugins
		/// 
		/// First default folder plugins, then plugin folder plugins.
		/// </summary>
		public static void LoadPlugins()
		{
			// Loads in order: IPlugin types from the application folder, then IPlugin and
			// IIocContainerInitialization types from the plugin subfolder, and PluginDefinition
			// types from PlatformPlugin. It must run before the constructor, whose container setup
			// only sees the IIocContainerInitialization plugins loaded here.
			CommonUtility.Plugin.PluginManager.CheckPluginDefFile = true;  //this will check for plugindef-file when loading plugins.
			string applicationFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

			CommonUtility.Plugin.PluginManager.LoadFromFolder(applicationFolder, "*.dll", typeof(IPlugin), false, false);

			//load plugins found in plugin folder (if exists)
			CommonUtility.Plugin.PluginManager.LoadFromFolder(Path.Combine(applicationFolder, "plugin"), "*.dll", typeof(IPlugin), true, false);

			// Plug-ins that add their registrations to the client's container (Initialize runs before the container is built).
			CommonUtility.Plugin.PluginManager.LoadFromFolder(Path.Combine(applicationFolder, "plugin"), "*.dll", typeof(CommonUtility.Plugin.IIocContainerInitialization), true, false);

			CommonUtility.Plugin.PluginManager.LoadFromFolder(Path.Combine(applicationFolder, "PlatformPlugin"), "*.dll", typeof(PluginDefinition), true, false);
		}

		/// <summary>
		/// Begin the application run
		/// </summary>
		public void Start()
		{
			// Start stops before login when the OEM resource signature is invalid or the video
			// player fails validation. Both cases show an error, force-close the application and
			// exit the WinForms message loop.
			if (!Controllers.OemResourceController.Instance.IsOemSignatureValid())
			{
				_logger.LogError("OEM resource validation failed. The OEM resource file signature is invalid");
				WpfMessageBox.Show(null, resources.Strings.ResourceTamperedDialogText, resources.Strings.ResourceTamperedDialogTitle, WpfMessageBoxButton.OK, WpfMessageBoxImage.Error);
				CloseApplication(true);
				System.Windows.Forms.Application.Exit();
				return;
			}
			// Any result other than Success blocks startup. NotSupportedError gets its own
			// message; every other failure gets the generic one.
			var videoPlayerValidationResult = SmartClientVideoPlayer.ValidateVideoPlayer();
			if (videoPlayerValidationResult.Type != VideoPlayerValidationResult.ResultType.Success)
			{
				var caption = resources.Strings.VideoPlayerValidationErrorTitle;
				string message;
				switch (videoPlayerValidationResult.Type)
				{
					case VideoPlayerValidationResult.ResultType.NotSupportedError:
						message = string.Format(CultureInfo.CurrentCulture, resources.Strings.VideoPlayerValidationErrorNotSupportedError, Controllers.OemResourceController.Instance.ProductNameString);
						break;
					default:
						message = string.Format(CultureInfo.CurrentCulture, resources.Strings.VideoPlayerValidationErrorUnknownError, Controllers.OemResourceController.Instance.ProductNameString);
						break;
				}

				// The two branches differ only in whether exception details are logged; the dialog
				// is the same.
				if (videoPlayerValidationResult.Exception != null)
				{
					_logger.LogError("Video player validation failed. Validation result={VideoPlayerValidationResult}, Exception type={ExceptionType}, Exception message={ExceptionMessage}", videoPlayerValidationResult.Type, videoPlayerValidationResult.Exception.GetType(), videoPlayerValidationResult.Exception.Message);

					WpfMessageBox.Show(null, message, caption, WpfMessageBoxButton.OK, WpfMessageBoxImage.Error);
				}
				else
				{
					_logger.LogError("Video player validation failed. Validation result={VideoPlayerValidationResult}", videoPlayerValidationResult.Type);
					WpfMessageBox.Show(null, message, caption, WpfMessageBoxButton.OK, WpfMessageBoxImage.Error);
				}

				CloseApplication(true);
				System.Windows.Forms.Application.Exit();
				return;
			}
			// View item plugins are initialized before the first Login call, which passes true for
			// a first login.
			ViewItemBase.InitializeViewItemPlugins();
			Login(true, CancellationToken.None);
		}

		/// <summary>
		/// Method to handle a closing event
		/// </summary>
		/// <param name="e"></param>
		public void Closing(System.ComponentModel.CancelEventArgs e)
		{
			// Close is refused when the recording control state option is Available, or when
			// CanLogout says no (logout prevented or offline save declined). Otherwise all windows
			// are hidden and the session is logged out; this method does not end the process.
			EnumOption recordingControlOption = _controllerManager.ApplicationController.OptionManager.GetOption(OptionId.ApplicationRecordingControlState) as EnumOption;
			if (recordingControlOption != null)
			{
				if ((OptionAvailable)recordingControlOption.Value == OptionAvailable.Available)
				{
					e.Cancel = true;
					return;
				}
			}

			if (!CanLogout())
			{
				e.Cancel = true;
				return;
			}

			var option = CacheCleanUpHelper.GetGisMapCacheCleanUpOption();

			UpdateVisibilityForAllWindows(Visibility.Hidden);
			Logout();
		}

		/// <summary>
		/// Fire the closed application event. Do not close any windows, that will cause a recursive loop.
		/// </summary>
		internal void FireClosedEvent()
		{
			// Copying the delegate before invoking it means an unsubscribe between the null check
			// and the call cannot cause a null reference.
			var applicationClosedEventInfo = ApplicationClosedEvent;
			applicationClosedEventInfo?.Invoke(this, new EventArgs());
		}

		/// <summary>
		/// Notification that the application location has changed.
		/// </summary>
		public void ApplicationLocationChanged()
		{
			// Forwarded only while the main UI component exists and its WPF control is visible.
			if (_mainUIComponent != null && _mainUIComponent.WpfControl.IsVisible)
			{
				_mainUIComponent.ApplicationLocationChanged();
			}
		}

		#region Logout and login
		/// <summary>
		/// Logout/login
		/// </summary>
		/// <param name="projectFile">Project file to restart with</param>
		private void LogoutLogin(string projectFile = null)
		{
			// The GIS map cache option is read before Logout and applied after
			// ShutdownControllerManager. The restart manager then restarts the client, with the
			// project file if one is given. If CanLogout refuses, nothing happens.
			var gisMapCacheCleanUpOption = CacheCleanUpHelper.GetGisMapCacheCleanUpOption();

			if (CanLogout())
			{
				UpdateVisibilityForAllWindows(Visibility.Hidden);
				Logout();
				ShutdownControllerManager();

				CacheCleanUpHelper.CleanGisMapCache(gisMapCacheCleanUpOption);

				_restartManager.RestartClientAtLogout(projectFile);
			}

		}

		private bool IsMousePressedOverLinkedTimeline(Controllers.WindowManager.IRegularWindowManager selectedWindowManager)
		{
			// Returns true only when all of these hold: a selected window manager and a main
			// window with workrooms exist, and the left button is down (high bit 0x8000 of
			// GetAsyncKeyState). The main window's selected workroom must also be in playback, the
			// selected window must be a detached linked window, and the mouse must be over the
			// main UI timeline.
			var mainWindowManager = _controllerManager?.MultiWindowController.MainUIWindowManager;
			if (selectedWindowManager == null || mainWindowManager == null || !mainWindowManager.WorkroomController.Workrooms.Any())
			{
				return false;
			}

			var isMouseLeftPressed = (NativeMethods.GetAsyncKeyState(NativeMethods.VirtualKeyStates.VK_LBUTTON) & 32768) != 0;
			var selectedWorkroom = mainWindowManager.WorkroomController.SelectedWorkroom;
			if (isMouseLeftPressed && selectedWorkroom.WorkSpaceController.IsPlayback)
			{
				var detachedWindowManager = selectedWindowManager as Controllers.WindowManager.IDetachedWindowManager;

				if (detachedWindowManager != null && detachedWindowManager.IsLinkedWindow && _mainUIComponent.IsMouseOverTimeline())
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Enable high resolution timers if resolution setting is >0
		/// </summary>
		private void EnableHighResolutionTimers()
		{
			// A resolution of zero or less leaves the system timer resolution alone.
			// TimeBeginPeriod returns 0 on success; any other result is logged and the flag stays
			// false.
			if (ClientApplicationConfiguration.MultimediaTimerResolutionMilliSec > 0)
			{
				var tbpResult = NativeMethods.TimeBeginPeriod((uint)ClientApplicationConfiguration.MultimediaTimerResolutionMilliSec);
				if (tbpResult == 0)
				{
					_highResolutionTimersEnabled = true;
				}
				else
				{
					Logger.LogWarning("Application: Call to TimeBeginPeriod returned TIMERR_NOCANDO");
				}
			}
		}

		/// <summary>
		/// Disable high resolution timers, if they were enabled.
		/// </summary>
		private void DisableHighResolutionTimers()
		{
			// TimeEndPeriod receives the same configured value that was passed to TimeBeginPeriod,
			// as the Windows API requires the two calls to match.
			if (_highResolutionTimersEnabled)
			{
				NativeMethods.TimeEndPeriod((uint)ClientApplicationConfiguration.MultimediaTimerResolutionMilliSec);
				_highResolutionTimersEnabled = false;
			}
		}

		/// <summary>
		/// Warn user when current color settings are wrong, 32 bit is the correct format.
		/// </summary>
		protected static void WarnUserWithWrongColorFormat()
		{
			try
			{
				// Reads the desktop colour depth with GetDeviceCaps index 12 (BITSPIXEL) on a
				// screen device context. Any depth other than 32 bits per pixel adds a closable
				// warning. The HDC is released before the check, and any exception only skips the
				// warning.
				using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromHwnd(IntPtr.Zero))
				{
					const int BitsPerPixel = 12;

					IntPtr deskhdc = graphics.GetHdc();
					int deskbpp = NativeMethods.GetDeviceCaps(deskhdc, BitsPerPixel);
					graphics.ReleaseHdc(deskhdc);

					if (deskbpp != 32)
					{
						var clientMessage = new ClientMessage("E722C19A-1700-4ED9-A598-9F383A32E3A7");
						clientMessage.MessageType = MessageType.Warning;
						clientMessage.Priority = ClientMessagePriority.Normal;
						clientMessage.Text = resources.Strings.WarningColorFormat;
						clientMessage.IsClosable = true;
						_controllerManager.ClientMessageController.AddMessage(clientMessage);
					}
				}
			}
			catch
			{
				// Ignore errors, this is just a warning
			}
		}

		/// <summary>
		/// Warn the user when display dpi is not 100%
		/// </summary>
		protected static void WarnUserWithWrongDpi(double dpiX, double dpiY)
		{
			// A DPI other than 96 (100% scaling) on either axis adds a high-priority error
			// message; for example, 120 DPI, which is 125% scaling, triggers it.
			const double requiredDpi = 96;
			if (dpiX != requiredDpi || dpiY != requiredDpi)
			{
				var clientMessage = new ClientMessage("7C255BEF-019A-4C75-8BE6-DAC3449133E5");
				clientMessage.MessageType = MessageType.Error;
				clientMessage.Priority = ClientMessagePriority.High;
				clientMessage.Text = resources.Strings.DpiError;
				_controllerManager.ClientMessageController.AddMessage(clientMessage);
			}
		}

		/// <summary>
		/// Close the complete application/process
		/// </summary>
		protected void CloseApplication(bool forceClose)
		{
			// Always releases the timer period and the static SystemEvents handlers first. A
			// forced close hides windows, closes extension plugins, the main UI window manager and
			// the loggers, disposes the controller manager and the container, and ends the process
			// with exit code 0. Otherwise the host view is asked to close, and the container is
			// disposed here only when that call returns false.
			DisableHighResolutionTimers();

			SystemEvents.SessionEnded -= SystemEvents_SessionEnded;
			SystemEvents.PowerModeChanged -= SystemEvents_PowerModeChanged;
			SystemEvents.SessionSwitch -= SystemEvents_SessionSwitch;
			SystemEvents.DisplaySettingsChanged -= SystemEvents_DisplaySettingsChanged;

			if (forceClose)
			{
				// Force close immediately
				UpdateVisibilityForAllWindows(Visibility.Hidden);
				MainApplicationController.CloseExtensionPlugins();
				CloseMainUIWindowManager();
				MainApplicationController.CloseAllLoggers();
				_controllerManager.Dispose();
				_container.Dispose();
				Environment.Exit(0);
				return;
			}

			bool closeResult = _hostView.Close();
			if (closeResult == false)
			{
				_container.Dispose();
			}
		}

		private static void UpdateVisibilityForAllWindows(Visibility visibility)
		{
			try
			{
				// An index loop over the application's window collection. Windows already in the
				// target visibility are skipped, and any exception ends the loop silently.
				for (int i = 0; i < System.Windows.Application.Current.Windows.Count; i++)
				{
					Window window = System.Windows.Application.Current.Windows[i];
					if (window.Visibility != visibility)
					{
						if (visibility == Visibility.Hidden)
						{
							window.Hide();
						}
						else
						{
							window.Show();
						}
					}
				}
			}
			catch (Exception)
			{
				// Ignore errors up
			}
		}

		/// <summary>
		/// Handle the login procedure
		/// </summary>        
		protected void Login(bool firstLogin, CancellationToken cancellationToken)
		{
			// Offline when the ProjectFile argument is present: the offline telemetry enabler is
			// initialized and OfflineManager logs in, reporting to OfflineManager_LoginCompleted.
			// Otherwise each call creates a new LoginManager, whose completion goes to
			// LoginManager_LoginCompleted.
			if (Arguments[ProjectFileArgumentName] != null)
			{
				_telemetryOfflineEnabler.Initialize();

				_controllerManager.ApplicationController.OfflineManager.LoginCompleted += OfflineManager_LoginCompleted;
				_controllerManager.ApplicationController.OfflineManager.Login(firstLogin, cancellationToken);
			}
			else
			{
				LoginManager loginManager = new LoginManager(_controllerManager, _frontPageModel, firstLogin);
				loginManager.LoginCompleted += LoginManager_LoginCompleted;

				AuthenticationType authenticationType = AuthenticationType.WindowsDefault;
				string serverAddress = Arguments["ServerAddress"];
				string userName = Arguments["UserName"];
				string password = Arguments["Password"];
				// A password counts as preloaded only when it is non-empty. An empty password
				// argument still counts as supplied for the first-login check below.
				bool hasPreloadedPassword = !String.IsNullOrEmpty(password);

				// A startup script fills in any login value the command line leaves null; for
				// example, without a ServerAddress argument the script's address is used. The
				// script also always sets the authentication type and marks the password as
				// preloaded, but a later AuthenticationType argument still overrides its type.
				if (Arguments["script"] != null)
				{
					_startupScriptPath = Arguments["script"];
					_startupScript = new ScriptEngine();
					_startupScript.Load(_startupScriptPath);
					if (_startupScript.Login != null)
					{
						serverAddress = serverAddress == null ? _startupScript.Login.ServerAddress : serverAddress;
						userName = userName == null ? _startupScript.Login.UserName : userName;
						password = password == null ? _startupScript.Login.Password : password;
						authenticationType = _startupScript.Login.AuthenticationType;
						hasPreloadedPassword = true;
					}
				}

				Uri ServerAddressUri = null;
				try
				{
					if (serverAddress != null)
					{
						if (serverAddress.Contains("://") == false)
						{
							serverAddress = "http://" + serverAddress;
						}
						ServerAddressUri = new Uri(serverAddress);
					}
				}
				catch
				{
				}

				try
				{
					string s_authenticationType = Arguments["AuthenticationType"];
					if (s_authenticationType != null)
					{
						// Parsed case-insensitively. A name that is not a member of the enum is
						// ignored, and the earlier value is kept.
						authenticationType = (AuthenticationType)Enum.Parse(typeof(AuthenticationType), s_authenticationType, true);
					}
				}
				catch
				{
				}

				bool AutoLogin;
				// A missing or non-boolean AutoLogin value becomes true.
				if (!bool.TryParse(Arguments["AutoLogin"], out AutoLogin))
				{
					AutoLogin = true; // Auto login by default for backwards compatibility
				}

				// The prefilled login is used only on the first login and only if some value was
				// supplied. A re-login after a cancelled login extension, or a call with no
				// values, shows the plain login.
				if (firstLogin && (ServerAddressUri != null || userName != null || password != null || authenticationType != AuthenticationType.WindowsDefault))
				{
					loginManager.Login(ServerAddressUri, authenticationType, userName, password, AutoLogin, hasPreloadedPassword);
				}
				else
				{
					loginManager.Login();
				}
			}
		}

		private async void OfflineManager_LoginCompleted(object sender, LoginCompletedEventArgs e)
		{
			// Unsubscribes first, so this one-shot handler runs once per offline login. No
			// LoginManager is passed, so ProceedLoginAsync skips saving option history.
			_controllerManager.ApplicationController.OfflineManager.LoginCompleted -= OfflineManager_LoginCompleted;

			await ProceedLoginAsync(e.SystemInformation, e.FirstLogin, null, CancellationToken.None);
		}

		private async void LoginManager_LoginCompleted(object sender, LoginCompletedEventArgs e)
		{
			// Stops the login time probe, detaches this one-shot handler and blocks close and
			// cancel on the login screen before the long post-login setup. ProceedLoginAsync
			// disposes the manager when it returns.
			_performanceProbesManager.Counters["LoginTime"].Finish();

			LoginManager loginManager = sender as LoginManager;
			loginManager.LoginCompleted -= LoginManager_LoginCompleted;
			loginManager.DisableCloseAndCancel();

			await ProceedLoginAsync(e.SystemInformation, e.FirstLogin, loginManager, CancellationToken.None);
		}
		
		private async Task ProceedLoginAsync(SystemInformation systemInformation, bool firstLogin, LoginManager loginManager, CancellationToken cancellationToken)
		{
			try
			{
				// A null SystemInformation means login produced no session, and the application
				// force-closes at the end of this method.
				if (systemInformation != null)
				{
					if (_logger != null)
					{
						_logger.LogInformation("User logged in");
						Guid masterServerId = _controllerManager.ServerCommandController.MasterServerInfo.Id;
						LogServerInfoAndAutheticationType(masterServerId, true);
						// Logs the master server and at most 15 other connected servers. The
						// master is not counted; the loop stops as soon as 15 others have been
						// logged.
						const int maxDaysToShowForRecorder = 15;
						int showDaysForRecorder = 0;
						foreach (var connectedServerId in _controllerManager.ServerCommandController.ConnectedServerIds)
						{
							if (connectedServerId != masterServerId)
							{
								showDaysForRecorder++;
								LogServerInfoAndAutheticationType(connectedServerId, false);
							}
							if (showDaysForRecorder >= maxDaysToShowForRecorder)
							{
								break;
							}
						}
					}

					// The main UI window manager is created before the client session id is set
					// and before the state restore through MainWindowManager below.
					CreateMainUIWindowManager();
		
					if (!_controllerManager.ApplicationController.IsOffline)
					{
						//We must set the new clientsession ID before any plugin reads it
						ClientSessionManager.SetClientSession(Guid.NewGuid());
					}

					//Only restore/maximize main application window on first login
					if (firstLogin)
					{
						MainWindowManager.PersistWindowState.RestoreWindowState();
					}

					//Set to true at earliest safe opportunity.
					MainApplicationController.LoggedIn = true;

					// Replaces the pre-login LogServiceManager from the constructor.
					MainApplicationController.LogServiceManager = new LogServiceManager(_controllerManager);
					((OptionManager)_controllerManager.ApplicationController.OptionManager).Init(systemInformation);
					_controllerManager.ApplicationController.PrivacyMaskManager.Init(_controllerManager, systemInformation);

					if (loginManager != null)
					{
						loginManager.PersistOptionValuesIntoHistoryFile();
					}

					SystemLicenseInfo systemLicenseInfo = null;
					// License info is requested only when the master server's options declare
					// licenseinfo=true. Otherwise null goes to the telemetry key provider and to
					// the startup telemetry.
					if (MasterHasLicenseInfo())
					{
						systemLicenseInfo = await _controllerManager.ServerCommandController.GetSystemLicenseInfoAsync(cancellationToken, true);
					}

					/* Create Telemetry Manager */
					if (_controllerManager.ApplicationController.IsOffline)
					{
						// Offline telemetry uses the offline key provider and enabler. Online
						// telemetry takes its key from the license info and is enabled by OEM
						// status, the offline flag and the master server's CollectTelemetryData
						// option.
						MainApplicationController.TelemetryManager = new VideoOS.Telemetry.TelemetryManager(
							_logger,
							new TelemetryOfflineKeyProvider(),
							_telemetryOfflineEnabler);
					}
					else
					{
						MainApplicationController.TelemetryManager = new VideoOS.Telemetry.TelemetryManager(
							_logger,
							new TelemetryKeyProvider(systemLicenseInfo),
							new TelemetryEnabler(Controllers.OemResourceController.Instance.IsOem, _controllerManager.ApplicationController.IsOffline, systemInformation.ServerConfiguration.GetMasterServerOptions().CollectTelemetryData));
					}

					#pragma warning disable CS4014
					SendStartupTelemetryInformationAsync(systemInformation, systemLicenseInfo);
					#pragma warning restore CS4014

					// The service channel, view layouts, extension plugins, plugin configurations
					// and script actions are set up before SystemInformation and the configuration
					// are assigned below.
					_controllerManager.ServiceChannelController.Init(systemInformation);
					UpdateViewLayouts(systemInformation);
					InitExtensionPlugins();
					UpdatePluginConfigurations();
					Scripting.ScriptEngine.ReloadActions();

					MainApplicationController.VideoWallManager = new Managers.VideoWallManager(_controllerManager.ServerCommandController, _controllerManager);
					((ILoginNotification)_controllerManager).OnLogin();

					LocalSettingManager localSettingManager =
						new LocalSettingManager(
							systemInformation.LoginSettings.UserName,
							systemInformation.LoginSettings.ServerAddress,
							_controllerManager.ApplicationController.FileManager);
					// Assigning SystemInformation can throw IdenticalItemException for duplicate
					// items. The user is then shown a message and the application force-closes.
					try
					{
						_controllerManager.ApplicationController.SystemInformation = systemInformation;
					}
					catch (IdenticalItemException iie)
					{
						ShowIdenticalDeviceErrorMessage(iie);
						CloseApplication(true);
						System.Windows.Forms.Application.Exit();
						return;
					}

					// Marks disabled layouts as not allowed for new views. It runs after
					// SystemInformation is assigned and before the view groups are built from it.
					SetViewLayoutIsAllowedForNewViews();
					ViewItemBase.LoadPluginViewItemTypes();

					//ViewGroupManager needs to be created before RemoteClientConfiguration
					ViewGroupManager viewGroupManager = new ViewGroupManager(_controllerManager);
					viewGroupManager.SetViewGroups(systemInformation.ViewGroups);
					viewGroupManager.AddEventListeners();

					RemoteClientConfiguration configuration =
						new RemoteClientConfiguration(systemInformation.LoginSettings.UserName,
						                              systemInformation.LoginSettings.ServerAddress,
						                              viewGroupManager, localSettingManager);

					configuration.LocalSettingManager.SettingsChangedEvent += LocalSettingManager_SettingsChangedEvent;
					// Camera view items get their last known names updated before the
					// configuration is published.
					UpdateLastKnownDisplayNames(systemInformation, configuration);

					MainApplicationController.VideoWallManager.LoadVideoWalls();

					// Now it is safe to set the new configuration
					// Setting the configuration means that initialization is done and main window can be displayed.
					// Set configuration will cause things like windows will be shown.
					// From now on user interactions may (e.g. user could open context menjus) and background events may occur
					// and those cause the system to update or use datastructures that must have been properly initialized.
					_controllerManager.ApplicationController.Configuration = configuration;
					// State is loaded only after the configuration is published, so the state
					// manager sees the new configuration.
					_controllerManager.ApplicationController.StateManager.Load();
					MainApplicationController.EdgeRetrievalTaskManager =
						new EdgeRetrievalTaskManager(
							_controllerManager.ApplicationController,
							_controllerManager.ServerCommandController,
							systemInformation.ServerConfiguration,
							_controllerManager.ServiceChannelController);
					// Listeners of the login state event run only after the configuration, state
					// and edge retrieval are in place.
					MainApplicationController.FireLoginStateChangedEvent(true);

					// Step 1 of the environment manager's logged-on sequence; CompleteLoginAsync
					// calls step 2.
					SCEnvironmentManager.SmartClientLoggedOnStep1();

					((SystemInformation)_controllerManager.ApplicationController.SystemInformation).OverallPermissions = new OverallPermissions(_controllerManager);

					//initialize loggers for providing logs to Management Client for each server corresponding to connected camera
					foreach (var connectedServerId in _controllerManager.ServerCommandController.ConnectedServerIds)
					{
						GetUserLogOutLogger(connectedServerId);
					}

					// The audit log service must finish initializing before the login extensions
					// run.
					await _controllerManager.ApplicationController.AuditLogServiceManager.InitializeAsync(cancellationToken);

					// Login extensions run last, and their callback decides the outcome: Completed
					// shows the main window through CompleteLoginAsync, Cancelled starts a new
					// non-first login, and Closed force-closes. The return below skips the
					// force-close that follows it. The finally disposes the LoginManager when this
					// method returns, not when the callback runs.
					var loginExtensionManager = new LoginExtensionManager(_frontPageModel, async (result) =>
					{
						switch (result)
						{
							case LoginExtensionManager.Result.Completed:
								await CompleteLoginAsync(firstLogin, cancellationToken);
								break;

							case LoginExtensionManager.Result.Cancelled:
								Login(false, cancellationToken);
								break;

							case LoginExtensionManager.Result.Closed:
								CloseApplication(true);
								System.Windows.Forms.Application.Exit();
								break;
						}
					});
					loginExtensionManager.Execute();

					return;
				}

				CloseApplication(true);
				System.Windows.Forms.Application.Exit();
			}
			finally
			{
				loginManager?.Dispose();
			}
		}

		private static void InitExtensionPlugins()
		{
			// Extension plugins must be initialized at this point
			foreach (IExtensionPlugin plugin in CommonUtility.Plugin.PluginManager.GetPluginsOfType(typeof(IExtensionPlugin), false))
			{
				try
				{
					plugin.Init(_controllerManager);
				}
				catch (Exception ex)
				{
					_logger?.LogError("Unable to load extension plugin, type={Type} exception={Exception}", plugin.GetType().FullName, ex.Message);
				}
			}
		}
		/// <summary>
		/// Selector of the main window's selected workroom. It throws if no main window manager or
		/// no selected workroom exists.
		/// </summary>
		[NotNull]
		private static IViewSelector ViewSelector
		{
			get
			{
				return MainWindowManager.WorkroomController.SelectedWorkroom.ViewSelector;
			}
		}

		/// <summary>
		/// Finish the login and show main window (can't be done on another thread)
		/// </summary>
		private async Task CompleteLoginAsync(bool firstLogin, CancellationToken cancellationToken)
		{
			// Runs on the UI thread in this order: environment step 2, showing the host window,
			// workspaces and window state, the startup script, closing the front page, restoring
			// views or creating a default view. Then the background managers start, and license
			// warnings and the total login time are logged last.
			SCEnvironmentManager.SmartClientLoggedOnStep2();

			_hostView.ShowMainWindow();

			// Needed to show main UI so needs to be done before main UI is created - as well as opening the windows
			_mainUIComponent.CreateWorkSpaces(false);
			SetWindowState();

			MainApplicationController.FireDrarivelSmartClientLoggedOnOffEvent();
			bool scriptExecuted = false;

			// The script body runs only when runtime compilation is allowed and the script
			// compiles without errors; otherwise compile errors and warnings are logged together
			// as one message. When compilation is not allowed but a body exists, a warning is
			// logged and shown as a client message, and the login itself is unaffected.
			if (_startupScript != null)
			{
				if (ClientApplicationConfiguration.StartupScript_AllowRuntimeCompilation)
				{
					_startupScript.Compile();
					if (_startupScript.IsCompiled && !_startupScript.Errors.HasErrors)
					{
						scriptExecuted = _startupScript.Execute();
					}
					else if (_startupScript.Errors.HasErrors && _logger != null)
					{
						StringBuilder strBuild = new StringBuilder("");
						foreach (System.CodeDom.Compiler.CompilerError error in _startupScript.Errors)
						{
							strBuild.Append(FormattableString.Invariant($"{Environment.NewLine} - [{(error.IsWarning ? "WARNING" : "ERROR")}] {error.ErrorText}"));
						}
						_logger.LogError("Login: Failed to compile startup script. Errors/Warnings: {ScriptErrors}", strBuild);
					}
				}
				else if (!string.IsNullOrWhiteSpace(_startupScript.Script))
				{
					// A script body was loaded, but runtime compilation is disabled: warn and notify the operator.
					string scriptFileName = string.IsNullOrWhiteSpace(_startupScriptPath) ? "<unknown>" : Path.GetFileName(_startupScriptPath);
					_logger?.LogWarning(
						"Startup script '{StartupScriptFileName}': script body was not compiled or executed because {AppSettingName} is false. Login was applied normally; only the script body was skipped.",
						scriptFileName,
						"StartupScript_AllowRuntimeCompilation");
					_controllerManager.ClientMessageController.AddMessage(
						string.Format(CultureInfo.CurrentCulture, resources.Strings.StartupScriptNotExecutedClientMessage, scriptFileName),
						ClientMessagePriority.Normal,
						StartupScriptNotExecutedMessageId,
						MessageType.Warning);
				}
			}

			// The splash front page closes only after the main window and workspaces exist.
			_frontPageModel.Close();
			// Skip RestoreViews dialog when /script successfully executed unless config requests otherwise (legacy)
			if (!scriptExecuted || ClientApplicationConfiguration.StartupScript_ShowRestoreViewsDialogWhenStartupScriptHasExecuted)
			{
				LoadUserLoggedOnSessionState();
			}

			if (firstLogin && _controllerManager.ApplicationController.IsOffline)
			{
				//Displays Dialog for entering UserName, ClientName and Comments (if not set already).
				//Shows only for the first time the Stand Alone Mode is started.
				_controllerManager.ApplicationController.OfflineManager.ShowCommentsDialog();
			}

			// Offline, with no selected view and no views at all, a default camera view is created
			// in the first view group, selected, and the local settings are saved. The project is
			// then marked unchanged, also when no view could be created.
			if (_controllerManager.ApplicationController.IsOffline && ViewSelector.SelectedView == null && _controllerManager.ApplicationController.Configuration.ViewGroupManager.GetAllViews().Count == 0)
			{
				// Add an offline camera View - but only if nothing is in the current View
				View newView = ViewGroupManager.CreateDefaultCameraView((ViewGroup)_controllerManager.ApplicationController.Configuration.ViewGroupManager.ViewGroups[0], true);
				if (newView != null)
				{
					ViewSelector.SetSelectedView(_controllerManager.ApplicationController.Configuration.ViewGroupManager.GetView(newView.FullNameId), false, SelectionSetterLevel.Window);
					SaveUserLoggedOnLocalSettings();
				}
				_controllerManager.ApplicationController.OfflineManager.MarkProjectUnchanged();
			}
			else if (ViewSelector.SelectedView == null)
			{
				// Online, a default view is created only when there are no views at all and the
				// master server's options ask for one.
				var allViews = _controllerManager.ApplicationController.Configuration.ViewGroupManager.GetAllViews();
				if (allViews.Count == 0 && _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetMasterServerOptions().CreateDefaultView)
				{
					//If default option is set to create default view, but restore of views where canceled, we try to add a default view anyway.
					var privateViewGroup =
						from ViewGroup viewGroup in _controllerManager.ApplicationController.Configuration.ViewGroupManager.ViewGroups
						where viewGroup.DisplayName.ToLower(CultureInfo.InvariantCulture).Equals(ViewGroupManager.ServerViewGroupPrivateName) == true
						select viewGroup;

					// The deferred query is copied into a list first, so creating a view does not
					// run while the query is still enumerating the view groups. The first private
					// group that yields a view gets it selected, and the loop stops there.
					foreach (var viewGroup in new List<ViewGroup>(privateViewGroup))
					{
						View newView = ViewGroupManager.CreateDefaultCameraView(viewGroup, false);
						if (newView != null)
						{
							ViewSelector.SetSelectedView(_controllerManager.ApplicationController.Configuration.ViewGroupManager.GetView(newView.FullNameId), false, SelectionSetterLevel.Window);
							break;
						}
					}
				}
			}

			// The restart and job managers start only at this point; Logout stops them.
			_restartManager.Start();
			MainApplicationController.JobManager.Start();

			// Logout only proceeds once this flag is set, which happens here at the very end of
			// login, not when the controller's LoggedIn was set earlier.
			_loggedIn = true;
			HideMouseCursor.Instance.Start();

			_controllerManager.ApplicationController.SignalLoggedInAndReady();
			
			if (_controllerManager.ApplicationController.IsOffline)
			{
				var fileManagerOffline = _controllerManager.ApplicationController.FileManager as FileManagerOffline;
				// The adaptive view is generated only when the file manager really is a
				// FileManagerOffline.
				fileManagerOffline?.GenerateOfflineAdaptiveView();
			}

			if (firstLogin)
			{
				// Check DPI settings
				var m = PresentationSource.FromVisual(System.Windows.Application.Current.MainWindow).CompositionTarget.TransformToDevice;
				double dpiX = m.M11 * 96;
				double dpiY = m.M22 * 96;

				// The colour depth warning runs only on the first login.
				WarnUserWithWrongColorFormat();
			}

			// Trial licenses always warn, with the expiry date when they expire. Non-trial
			// licenses that expire warn only within ShowDaysToExpiry: with 10 days left the date
			// is shown in the selected time zone, with -2 days left the expired text is used, and
			// with 20 days left nothing is shown. The license info is fetched again for this
			// check.
			if (MasterHasLicenseInfo())
			{
				var license = await _controllerManager.ServerCommandController.GetSystemLicenseInfoAsync(cancellationToken, true);
				if (license.IsTrialLicense)
				{
					string message = license.Expires ? String.Format(CultureInfo.CurrentCulture, resources.Strings.MsgBoxLicenseTrialExpires,
																	  Controllers.OemResourceController.Instance.ProductNameWithoutCompany, license.ExpiryDate.ToShortDateString(),
																	  Controllers.OemResourceController.Instance.VendorPrimaryUrl)
										  : String.Format(CultureInfo.CurrentCulture, resources.Strings.MsgBoxLicenseTrial,
														  Controllers.OemResourceController.Instance.ProductNameWithoutCompany, Controllers.OemResourceController.Instance.VendorPrimaryUrl);
					_controllerManager.ClientMessageController.AddMessage(message, ClientMessagePriority.High, new object(), MessageType.Warning);
				}
				else if (license.Expires)
				{
					TimeSpan leftTime = license.ExpiryDate - DateTime.UtcNow;
					if (leftTime.TotalDays < ShowDaysToExpiry)
					{
						string message = leftTime.TotalDays < 0
											? resources.Strings.MsgBoxLicenseOrTrialExpired
											: String.Format(CultureInfo.CurrentCulture, resources.Strings.MsgBoxLicenseOrTrialExpires,
															 VideoOS.Utilities.DateTimeHelper.DateTimeFormatter.ConvertAndFormat("d", ControllerManager.ApplicationController.TimeZoneManager.SelectedTimeZone, license.ExpiryDate));
						_controllerManager.ClientMessageController.AddMessage(message, ClientMessagePriority.High, new object(), MessageType.Warning);
					}
				}
			}

			_logger?.LogInformation("****************************************************************");
			// Elapsed time since LoginStarted; if LoginStarted was never called, the stopwatch
			// reads 0.
			_logger?.LogInformation("*** Total login time: {ElapsedMs} ms", _loginTimeStopwatch.ElapsedMilliseconds);
			_logger?.LogInformation("****************************************************************");
		}

		private bool MasterHasLicenseInfo()
		{
			try
			{
				// True only when the master's option list has the key licenseinfo (any case) with
				// the value true (any case). A missing key, any other value or any exception, such
				// as missing master info, gives false.
				IServerOption[] options = _controllerManager.ServerCommandController.MasterServerInfo.ConfigurationInfo.ServerOptions;
				IServerOption serverOption = options.FirstOrDefault(o => String.Equals(o.Key, "licenseinfo", StringComparison.InvariantCultureIgnoreCase));

				if (serverOption != null)
				{
					return String.Equals(serverOption.Value, "true", StringComparison.InvariantCultureIgnoreCase);
				}
			}
			catch
			{
			}

			return false;
		}

		/// <summary>
		/// Reload the configuration
		/// </summary>
		private async Task ReloadConfigurationAsync(ReloadConfigurationThreadState reloadThreadState, CancellationToken cancellationToken)
		{
			// Runs on a thread pool thread started by ReloadConfiguration. It fetches the master
			// configuration with the current login settings and fetch type, then user options,
			// state data, view layouts, view groups, video walls and the client profile, all into
			// a new SystemInformation on the thread state. Any exception is stored on the state
			// and SystemInformation is cleared. The finally always queues ReloadConfigurationEnded
			// on the UI dispatcher.
			try
			{
				// Get Login settings from server
				ILoginSettings loginSettings = _controllerManager.ApplicationController.SystemInformation.LoginSettings;

				// Get new configurations
				IServerInfo masterServerInfo = await _controllerManager.ServerCommandController.GetConfigurationsAsync(loginSettings, reloadThreadState.FetchType, cancellationToken);

				// Read configurations from server
				ServerConfiguration serverConfiguration = new ServerConfiguration(masterServerInfo);

				// Persist server response
				if (serverConfiguration != null)
				{
					// The new SystemInformation exists only on the thread state until
					// ReloadConfigurationEnded assigns it on the UI thread.
					reloadThreadState.SystemInformation = new SystemInformation(serverConfiguration, loginSettings);

					(CustomSetting optionUserDataTo2020R3, CustomSetting optionUserDataFrom2021R1) = await OptionManager.GetUserOptionsAsync(_controllerManager, cancellationToken);
					reloadThreadState.SystemInformation.OptionUserDataTo2020R3 = optionUserDataTo2020R3;
					reloadThreadState.SystemInformation.OptionUserDataFrom2021R1 = optionUserDataFrom2021R1;

					reloadThreadState.SystemInformation.StateUserData = await _controllerManager.ServerCommandController.GetCustomSettingDataUser2Async(StateManager.StateSettingsId, cancellationToken, false);
					reloadThreadState.SystemInformation.ViewLayoutData = _controllerManager.ServerCommandController.GetViewLayouts(false);
					reloadThreadState.SystemInformation.ViewGroups = await _controllerManager.ServerCommandController.GetViewGroupsRecursiveAsync(cancellationToken);
					reloadThreadState.SystemInformation.SmartWalls = await _controllerManager.ServerCommandController.GetVideoWallsAsync(false, cancellationToken);
					reloadThreadState.SystemInformation.ServiceChannelController = _controllerManager.ServiceChannelController;

					reloadThreadState.SystemInformation.OverallPermissions = new OverallPermissions(_controllerManager);
					await ((OptionManager)_controllerManager.ApplicationController.OptionManager).LoadClientProfileAsync(loginSettings.UserName, reloadThreadState.SystemInformation, cancellationToken);
				}

				//Make sure connection credentials are updated on each platform call
				((SCConfiguration)Platform.Configuration.Instance).UpdatePlatformLoginSettings(masterServerInfo);
			}
			catch (Exception ex)
			{
				// If we get a reload error, reset SystemInformation to the original information.
				reloadThreadState.Exception = new ReloadException(ex);
				reloadThreadState.SystemInformation = null;
			}
			finally
			{
				// BeginInvoke is used instead of Invoke, as Invoke may trigger calls on other threads/processes and cause a deadlock.
				DispatcherExtension.BeginInvoke(System.Windows.Application.Current.Dispatcher, new Action(() =>
				{
					ReloadConfigurationEnded(reloadThreadState);
				}));
			}
		}

		/// <summary>
		/// Applies a reloaded configuration on the UI thread. An error adds a client message and
		/// rebuilds the main UI, and the existing configuration stays. The finally block always closes the progress
		/// window, which lets the modal ShowDialog in ReloadConfiguration return.
		/// </summary>
		private void ReloadConfigurationEnded(Application.ReloadConfigurationThreadState reloadThreadState)
		{
			try
			{
				// A null state adds the failure message and throws ReloadException. The catch
				// below logs and rethrows it, and the finally still closes the progress window.
				if (reloadThreadState == null && _logger != null)
				{
					_logger.LogDebug("ReLoadConfiguration - the threadState object i null");
					_controllerManager.ClientMessageController.AddMessage(resources.Strings.ReloadConfigurationFailed, ClientMessagePriority.Normal, ReloadConfigurationErrorClientMessageId, MessageType.Error);

					throw new ReloadException(null);
				}

				// On a fetch error the previous configuration stays. The main UI, which
				// ReloadConfiguration closed beforehand, is rebuilt from it, and monitor view
				// state is subscribed again. ReloadConfiguration rethrows the stored exception
				// after ShowDialog returns.
				if (reloadThreadState.Exception != null)
				{
					_controllerManager.ClientMessageController.AddMessage(resources.Strings.ReloadConfigurationFailed, ClientMessagePriority.Normal, ReloadConfigurationErrorClientMessageId, MessageType.Error);
					CreateMainUIWindowManager();
					_mainUIComponent.CreateWorkSpaces(false);
					_controllerManager.MonitorViewState.Subscribe();
					return;
				}

				// The finally below finishes this timer on every path, including the error return
				// above, which never started it.
				_performanceProbesManager.Counters["FetchConfigurationViewTime"].Start();

				// Try to set new configuration. If the new configuration can not be set because of duplicate guids, keep the original configuration.
				_controllerManager.ApplicationController.SystemInformation = reloadThreadState.SystemInformation;
				ISystemInformation systemInformation = _controllerManager.ApplicationController.SystemInformation;

				((OptionManager)_controllerManager.ApplicationController.OptionManager).Init(systemInformation);
				_controllerManager.ApplicationController.PrivacyMaskManager.Init(_controllerManager, systemInformation);

				UpdateViewLayouts(systemInformation);
				UpdatePluginConfigurations();
				Scripting.ScriptEngine.ReloadActions();
				ViewGroupManager viewGroupManager = _controllerManager.ApplicationController.Configuration.ViewGroupManager;

				// The existing view group manager is reused: its listeners are removed, the new
				// groups are set and the listeners are added again, in the same order as the setup
				// in ProceedLoginAsync.
				viewGroupManager.RemoveEventListeners();
				viewGroupManager.SetViewGroups(systemInformation.ViewGroups);
				viewGroupManager.AddEventListeners();

				RemoteClientConfiguration configuration = new RemoteClientConfiguration(systemInformation.LoginSettings.UserName, systemInformation.LoginSettings.ServerAddress,
					viewGroupManager, _controllerManager.ApplicationController.Configuration.LocalSettingManager);

				configuration.LocalSettingManager.SettingsChangedEvent += LocalSettingManager_SettingsChangedEvent;
				// Duplicate items detected here end the application, as they do at login.
				try
				{
					UpdateLastKnownDisplayNames(systemInformation, configuration);
					_controllerManager.ApplicationController.SystemInformation = systemInformation;
				}
				catch (IdenticalItemException iie)
				{
					ShowIdenticalDeviceErrorMessage(iie);
					CloseApplication(true);
					System.Windows.Forms.Application.Exit();
					return;
				}
				SetViewLayoutIsAllowedForNewViews();
				_controllerManager.ApplicationController.Configuration = configuration;
				// The lookup configuration on the server command controller is updated only after
				// the new configuration is published.
				_controllerManager.ServerCommandController.SetLookupConfiguration(_controllerManager.ApplicationController.SystemInformation.ServerConfiguration);
				_controllerManager.ApplicationController.VideoWallManager.LoadVideoWalls();

				// The main UI is rebuilt here because ReloadConfiguration closed it before the
				// fetch.
				CreateMainUIWindowManager();
				_mainUIComponent.CreateWorkSpaces(false);
				_controllerManager.MonitorViewState.Subscribe();

				// Dispatch new operations to let the workrooms be processed
				System.Windows.Application.Current.MainWindow.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(() =>
				{
					try
					{
						Guid activeWorkRoomGuid = SetUserLoggedOnSessionState(reloadThreadState.UserState, false);

						var mainWindowManager = _controllerManager.MultiWindowController.MainUIWindowManager;

						if (activeWorkRoomGuid != Guid.Empty && activeWorkRoomGuid != mainWindowManager.WorkroomController.SelectedWorkroom?.Id)
						{
							var guidWorkroomCandidates = mainWindowManager.WorkroomController.GetWorkrooms(activeWorkRoomGuid);
							var guidWorkroomMatch = guidWorkroomCandidates.FirstOrDefault();

							if (guidWorkroomMatch != null && guidWorkroomMatch.Id == activeWorkRoomGuid)
							{
								mainWindowManager.WorkroomController.SwitchWorkroom(guidWorkroomMatch);
							}
						}

						SCEnvironmentManager.SmartClientConfigurationReloadEnd();
					}
					catch (Exception ex)
					{
						_logger?.LogError("ReloadConfiguration exception: {ExceptionMessage}", ex.Message);
						throw;
					}
					finally
					{
						reloadThreadState?.Dispose();
					}
				}));
			}
			catch (Exception ex)
			{
				_logger?.LogError("ReloadConfiguration exception: {ExceptionMessage}", ex.Message);
				throw;
			}
			finally
			{
				// Runs on every path of this UI pass: it stops the fetch timer, resets the title
				// bar and closes the progress window, which ends the modal ShowDialog in
				// ReloadConfiguration. The in-progress flag is cleared later at ContextIdle; on
				// success that comes after the restore callback queued above at the same priority,
				// because the dispatcher runs same-priority callbacks in the order queued.
				_performanceProbesManager.Counters["FetchConfigurationViewTime"].Finish();

				_mainUIComponent?.UpdateTitleBarTextReloadConfig(false);

				if (_reloadConfigurationProgressWindowWPF != null)
				{
					var reloadConfigurationProgressWindowWpf = _reloadConfigurationProgressWindowWPF;
					_reloadConfigurationProgressWindowWPF = null;
					reloadConfigurationProgressWindowWpf.Close();
				}

				System.Windows.Application.Current.MainWindow.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(() =>
				{
					_reloadConfigurationInProgress = false;
				}));
			}
		}

		/// <summary>Reload configuration from server.</summary>
		/// <param name="fetchType">Which properties to fetch from the server</param>
		public void ReloadConfiguration(Controllers.ApplicationController.FetchType fetchType)
		{
			// Returns silently while a reload is already running. Otherwise it captures window
			// state, closes all windows and the main UI, starts the fetch on the thread pool and
			// blocks in the modal progress window until ReloadConfigurationEnded closes it.
			// Afterwards a stored exception is thrown: cancellation is absorbed, anything else is
			// logged and rethrown, and both paths clear the flag and dispose the state.
			if (_reloadConfigurationInProgress)
			{
				return;
			}

			ReloadConfigurationThreadState reloadThreadState = new ReloadConfigurationThreadState();

			try
			{

				_reloadConfigurationInProgress = true;

				// The title bar shows the reload indicator until one of the finally blocks resets
				// it.
				_mainUIComponent.UpdateTitleBarTextReloadConfig(true);

				_controllerManager.ClientMessageController.RemoveMessage(ReloadConfigurationErrorClientMessageId);

				if (_controllerManager.ApplicationController.SystemInformation != null)
				{
					// Window state is captured before the windows close, so it can be restored
					// once the new configuration is applied.
					UserLoggedOnSessionState state = GetUserLoggedOnSessionState();

					// Closing all open windows.
					_controllerManager.MultiWindowController.CloseAllWindows();

					_controllerManager.MonitorViewState.Unsubscribe();
					CloseMainUIWindowManager();

					reloadThreadState.UserState = state;
					reloadThreadState.FetchType = fetchType;
					
					_reloadConfigurationProgressWindowWPF = new UI.Common.ReloadConfigurationProgressWindow();
					_reloadConfigurationProgressWindowWPF.Owner = System.Windows.Application.Current.MainWindow;

					// Task.Run gets the state's token, so the fetch does not start at all if that
					// token is already cancelled.
					Task.Run(async () =>
					{
						await ReloadConfigurationAsync(reloadThreadState, reloadThreadState.CancellationToken);

					}, reloadThreadState.CancellationToken);

					// Waits for the window to close
					_reloadConfigurationProgressWindowWPF.ShowDialog();

					// Checks for errors that might have occurred
					if (reloadThreadState.Exception != null)
					{
						throw reloadThreadState.Exception;
					}
				}
			}
			catch (OperationCanceledException)
			{
				reloadThreadState.Dispose();
				_reloadConfigurationInProgress = false;
			}
			catch (Exception ex)
			{
				reloadThreadState.Dispose();
				_reloadConfigurationInProgress = false;

				_logger?.LogError("ReloadConfiguration exception: {ExceptionMessage}", ex.Message);
				throw;
			}
			finally
			{
				_mainUIComponent?.UpdateTitleBarTextReloadConfig(false);

				if (_reloadConfigurationProgressWindowWPF != null)
				{
					_reloadConfigurationProgressWindowWPF.Close();
					_reloadConfigurationProgressWindowWPF = null;
				}
			}
		}

		private void UpdateViewLayouts(ISystemInformation systemInformation)
		{
			// Loads the server layouts, adds the plugin-supplied ones, and then publishes both
			// lists on the application controller.
			ViewLayoutsManager.Load(systemInformation);

			Update3rdPartyViewLayouts();

			_controllerManager.ApplicationController.ViewLayouts = ViewLayoutsManager.ViewLayouts;
			_controllerManager.ApplicationController.ViewLayoutGroups = ViewLayoutsManager.ViewLayoutGroups;
		}

		private void Update3rdPartyViewLayouts()
		{
			// Combines layout plugins with the layouts from ViewConfigurationManager. Each one
			// that is not internal is moved into the custom layout group, whose group entry is
			// updated before every add.
			ArrayList viewLayoutPluginWithManagedView = new ArrayList(CommonUtility.Plugin.PluginManager.GetPluginsOfType(typeof(IViewLayoutPlugin), false));
			viewLayoutPluginWithManagedView.AddRange(ViewConfigurationManager.GetAllLayouts());

			foreach (ViewLayoutBase viewLayoutPluginLayout in viewLayoutPluginWithManagedView)
			{
				// Do not add internal view layout plugins
				if (viewLayoutPluginLayout is IInternalViewLayoutPlugin)
				{
					continue;
				}

				VideoOS.RemoteClient.Data.ViewLayout.ViewLayoutGroup customViewLayoutGroup = new VideoOS.RemoteClient.Data.ViewLayout.ViewLayoutGroup();
				customViewLayoutGroup.Id = new Guid(VideoOS.RemoteClient.Data.ViewLayout.ViewLayoutGroupConstants.LayoutGroupCustom);

				ViewLayoutsManager.UpdateLayoutGroup(customViewLayoutGroup);

				viewLayoutPluginLayout.ViewLayoutGroupId = new Guid(VideoOS.RemoteClient.Data.ViewLayout.ViewLayoutGroupConstants.LayoutGroupCustom);
				ViewLayoutsManager.Add(viewLayoutPluginLayout);
			}
		}

		private void SetViewLayoutIsAllowedForNewViews()
		{
			// Layouts whose CustomId is in the disabled list cannot be used for new views. The
			// same list object is assigned back to the controller afterwards.
			IList viewLayoutList = _controllerManager.ApplicationController.ViewLayouts;

			List<Guid> disabledViewLayouts = ViewLayoutsManager.GetDisabledViewLayoutIds();

			foreach (ViewLayoutBase viewLayout in viewLayoutList)
			{
				if (disabledViewLayouts.Contains(viewLayout.CustomId))
				{
					viewLayout.IsAllowedForNewViews = false;
				}
			}

			_controllerManager.ApplicationController.ViewLayouts = viewLayoutList;
		}

		/// <summary>
		/// Only recorder changes matter. First it checks whether a recorder change names a recorder
		/// already in the configuration; if none does, nothing happens. It then builds a fresh
		/// pending list of failover info, one entry for each recorder change whose recorder is
		/// known. The update is applied at once when any workroom is in setup mode or a changed
		/// recorder has devices in a selected view; otherwise it waits for the next view, workroom
		/// or workspace change.
		/// </summary>
		private void ReLoadConfigurationAsync(Change[] changes)
		{
			bool relevantChangeFound = false;
			// ReSharper disable once LoopCanBeConvertedToQuery
			foreach (Change change in changes)
			{
				if (change.ChangeType.Recorder)
				{
					if (_controllerManager.ApplicationController.SystemInformation.ServerConfiguration.Recorders != null)
					{
						foreach (var recorder in _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.Recorders)
						{
							if (recorder != null)
							{
								// The recorder Guid is turned into its default lowercase,
								// hyphenated string and compared exactly with the change id.
								if (recorder.RecorderId.ToString().Equals(change.Id))
								{
									relevantChangeFound = true;
									break;
								}
							}
						}
					}
					break;
				}
			}

			if (!relevantChangeFound)
			{
				return;
			}

			// The new list replaces any pending list from an earlier notification.
			_recorderInfoReloadList = new List<RecorderFailoverInfo>();
			var activateSynchronous = false;

			// Activate synchronously when any workroom is in setup mode.
			activateSynchronous = IsAnyWorkroomInState(WorkSpaceState.Setup);

			foreach (Change change in changes)
			{
				if (change.ChangeType.Recorder)
				{
					// new Guid throws when a change id is not a valid Guid.
					Guid recorderId = new Guid(change.Id);

					if (!activateSynchronous && RecorderChangeCauseReload(recorderId))
					{
						activateSynchronous = true;
					}

					Recorder oldRecorder = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetRecorder(recorderId);
					if (oldRecorder != null)
					{
						RecorderFailoverInfo recorderFailoverInfo = _controllerManager.ServerCommandController.QueryRecorderInfo(recorderId, oldRecorder.ServerId);

						if (recorderFailoverInfo != null)
						{
							_recorderInfoReloadList.Add(recorderFailoverInfo);
						}
					}
				}
			}
			if (activateSynchronous)
			{
				// Applied right away through the UI dispatcher instead of waiting for the next
				// view or workroom change.
				System.Windows.Application.Current.Dispatcher.InvokeOrCall(new Action(ReLoadConfigurationAsyncActivate));
			}
		}

		private bool IsAnyWorkroomInState(WorkSpaceState workSpaceState)
		{
			// Checks every workroom of every window, not only the main window.
			return _controllerManager.MultiWindowController.GetAllWindowManagers()
				.SelectMany(x => x.WorkroomController.Workrooms)
				.Any(x => x.WorkSpaceController.WorkSpaceState == workSpaceState);
		}

		private static string GetKnownRecorderWebServerUri(IServerConfiguration serverConfiguration, Guid recorderId)
		{
			// Returns the recorder's current absolute web server URI, or null when the recorder or
			// its URI is unknown or the lookup throws. It is used to log the old address before
			// UpdateRecorderInfo changes it.
			try
			{
				Recorder recorder = serverConfiguration.GetRecorder(recorderId);
				return recorder?.WebServerUri?.AbsoluteUri;
			}
			catch (Exception)
			{
				// Recorder lookup is best-effort - return null if the recorder is unknown.
				return null;
			}
		}

		private static ISet<Guid> GetDeviceIdsOnRecorders(IEnumerable<Guid> recorderIds)
		{
			// Collects the device ids of six kinds (cameras, microphones, speakers, metadata,
			// inputs, outputs) across the given recorders into one set, so an id that appears in
			// several lists is counted once.
			var deviceIds = new HashSet<Guid>();
			var serverConfiguration = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration;
			foreach (var recorderId in recorderIds)
			{
				deviceIds.UnionWith(serverConfiguration.GetCameras(recorderId).Select(x => x.DeviceId));
				deviceIds.UnionWith(serverConfiguration.GetMicrophones(recorderId).Select(x => x.DeviceId));
				deviceIds.UnionWith(serverConfiguration.GetSpeakers(recorderId).Select(x => x.DeviceId));
				deviceIds.UnionWith(serverConfiguration.GetMetadataDeviceFromRecorder(recorderId).Select(x => x.DeviceId));
				deviceIds.UnionWith(serverConfiguration.GetInputs(recorderId).Select(x => x.DeviceId));
				deviceIds.UnionWith(serverConfiguration.GetOutputs(recorderId).Select(x => x.DeviceId));
			}
			return deviceIds;
		}

		private static bool RecorderChangeCauseReloadInView(ISet<Guid> recorderDeviceIds, View view)
		{
			// True as soon as any item in the view asks for a reload for these device ids. A null
			// view, such as a workroom with nothing selected, never does.
			if (view == null)
			{
				return false;
			}
			foreach (ViewItemBase viewItem in view.ViewItems)
			{
				if (viewItem.RequiresReloadOnRecorderChange(recorderDeviceIds))
				{
					return true;
				}
			}
			return false;
		}

		private static bool RecorderChangeCauseReload(Guid recorderId)
		{
			// Only the selected view of each workroom in every window is checked.
			if (_controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetRecorder(recorderId) == null)
			{
				// This was not a change in a recorder (e.g. web server was changed). The
				// recorder will not be part of SystemInformation until ReloadConfiguration
				// has called UpdateRecorderInfo, which means we can't do a pre-check here.
				// We will have to live with a smaller optimization.
				return false;
			}
			var recorderIds = new[] { recorderId };
			var deviceIds = GetDeviceIdsOnRecorders(recorderIds);
			foreach (var windowManager in _controllerManager.MultiWindowController.GetAllWindowManagers())
			{
				foreach (var workroom in windowManager.WorkroomController.Workrooms)
				{
					if (RecorderChangeCauseReloadInView(deviceIds, workroom.ViewSelector.SelectedView))
					{
						return true;
					}
				}
			}
			return false;
		}

		private static int ReloadViewsAffectedByRecorders(IEnumerable<Guid> recorderIds)
		{
			// Reloads each workroom whose selected view uses devices on the changed recorders and
			// returns how many were reloaded. With 2 windows of 3 workrooms each, where one view
			// per window uses a changed camera, it returns 2.
			var deviceIds = GetDeviceIdsOnRecorders(recorderIds);
			int numberOfReloadedWorkrooms = 0;
			foreach (var windowManager in _controllerManager.MultiWindowController.GetAllWindowManagers())
			{
				// Iterates over a copy of the workroom list, so changes to the collection during
				// ReloadView do not affect the loop.
				foreach (var workroom in windowManager.WorkroomController.Workrooms.ToList())
				{
					if (RecorderChangeCauseReloadInView(deviceIds, workroom.ViewSelector.SelectedView))
					{
						workroom.ReloadView();
						numberOfReloadedWorkrooms++;
					}
				}
			}
			return numberOfReloadedWorkrooms;
		}

		private void ReLoadConfigurationAsyncActivate()
		{
			// Takes and clears the pending list first, so the change handlers don't start it again
			// while it runs. A missing or empty list only resets the flag and the title bar.
			List<RecorderFailoverInfo> list = _recorderInfoReloadList;
			_recorderInfoReloadList = null;

			if (list == null || list.Count == 0)
			{
				_asyncConfigReloadInProgress = false;
				_mainUIComponent.UpdateTitleBarTextReloadConfig(false);
				return;
			}

			_asyncConfigReloadInProgress = true;
			_mainUIComponent.UpdateTitleBarTextReloadConfig(true);
			// DoEvents processes pending WinForms messages, which lets the title bar indicator
			// appear before the update work starts.
			System.Windows.Forms.Application.DoEvents();

			var serverConfiguration = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration;
			var changedRecorderIds = new List<Guid>();

			foreach (RecorderFailoverInfo recorderFailoverInfo in list)
			{
				var oldWebServerUri = GetKnownRecorderWebServerUri(serverConfiguration, recorderFailoverInfo.RecorderId);
				// Only recorders for which UpdateRecorderInfo returns true are logged and can
				// cause workroom reloads.
				if (serverConfiguration.UpdateRecorderInfo(recorderFailoverInfo))
				{
					changedRecorderIds.Add(recorderFailoverInfo.RecorderId);
					_logger?.LogInformation("Recording server {RecorderId} changed address from '{PreviousWebServerUri}' to '{NewWebServerUri}'", recorderFailoverInfo.RecorderId, oldWebServerUri, recorderFailoverInfo.WebServerUri);
				}
			}

			if (changedRecorderIds.Count > 0)
			{
				// Only reload workrooms that actually reference devices on the changed recorders.
				var reloaded = ReloadViewsAffectedByRecorders(changedRecorderIds);
				_logger?.LogInformation("{RecorderCount} recording server(s) changed address, {ReloadedWorkroomCount} workroom(s) reloaded", changedRecorderIds.Count, reloaded);
			}

			_mainUIComponent.UpdateTitleBarTextReloadConfig(false);
			_asyncConfigReloadInProgress = false;
		}

		private void ShowIdenticalDeviceErrorMessage(IdenticalItemException iie)
		{
			string messageString = Managers.LoginManager.GetIdenticalDeviceErrorMessage(iie);

			// The message box is owned by the WPF main window, and the text comes from
			// LoginManager's formatting of the duplicate-item exception.
			VideoOS.UI.Common.WPF.Utils.MessageBox.WpfMessageBox.Show(System.Windows.Application.Current.MainWindow, messageString, resources.Strings.IdenticalTitleExceptionMessage, VideoOS.UI.Common.WPF.Utils.MessageBox.WpfMessageBoxButton.OK, WpfMessageBoxImage.Error);
		}

		private bool CanLogout()
		{
			// Refuses with a warning when the restart manager prevents logout. Offline, it saves
			// window state to the local settings and then lets OfflineManager.SaveBeforeLogout
			// decide; a false result keeps the session.
			if (_restartManager.PreventsLogout)
			{
				WpfMessageBox.Show(null, resources.Strings.LogoutPreventedMessage, resources.Strings.LogoutPreventedMessageCaption, WpfMessageBoxButton.OK, WpfMessageBoxImage.Warning);
				return false;
			}

			if (_controllerManager.ApplicationController.IsOffline)
			{
				SaveUserLoggedOnLocalSettings();

				if (!_controllerManager.ApplicationController.OfflineManager.SaveBeforeLogout())
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>Log out</summary>
		protected internal void Logout()
		{
			// A second call returns at once because of _loggedIn. The master server version
			// decides whether saving and server-side logout are attempted. Teardown then runs in
			// order: token refresh, retrievers, restart and job managers, edge retrieval,
			// messages, session data, privacy masks, audit log, windows, plugins, main UI, events,
			// telemetry, state, services, actions, dispatcher, server logout, offline manager,
			// environment and, last, the loggers.
			if (!_loggedIn)
			{
				return;
			}

			var gisMapCacheCleanUpOption = CacheCleanUpHelper.GetGisMapCacheCleanUpOption();

			HideMouseCursor.Instance.Stop();
			_loggedIn = false;

            bool tryLogoutFromRS = false;

            try
            {
                // A version of 0 or less, or any exception, leaves tryLogoutFromRS false. Then
                // local window state is not saved, and false is passed both to the state save and
                // to the server logout.
                var recorderVersion = _controllerManager.ServerCommandController.GetServerVersion(false, _controllerManager.ServerCommandController.MasterServerInfo.Id);
                if (recorderVersion > 0)
                {
                    tryLogoutFromRS = true;
                }
            }
            catch (Exception)
            {

                tryLogoutFromRS = false;
            }

            _controllerManager.ServerCommandController.StopTokenRefresh();

            MainApplicationController.LoggedIn = false;
			SequenceSourceFactory.ShutDownRetrievers();
			MainApplicationController.ProcessIsBeingKilled = false;

			_restartManager.Stop();
			MainApplicationController.JobManager.Stop();
			// Disposed and cleared here; ProceedLoginAsync creates a new one at the next login.
			MainApplicationController.EdgeRetrievalTaskManager.Dispose();
			MainApplicationController.EdgeRetrievalTaskManager = null;

            if (!_controllerManager.ApplicationController.IsOffline && tryLogoutFromRS)
            {
                SaveUserLoggedOnLocalSettings();
            }

			_controllerManager.ApplicationController.Configuration.ViewGroupManager.RemoveEventListeners();
			_controllerManager.ClientMessageController.RemoveAll(false);
			if (!_controllerManager.ApplicationController.IsOffline)
			{
				ClientSessionManager.RemoveAllHeartbeatData();
				ClientSessionManager.ClearClientSession();
			}

			// Privacy masks are handled before the audit log entries and the closing of the
			// windows.
			_controllerManager.ApplicationController.PrivacyMaskManager.UnliftRemovableMasks();

			AuditLogUserLogOut();
			// Windows are closed after the logout audit entries are written, and before the
			// extension plugins and the main UI are closed.
			_controllerManager.MultiWindowController.CloseAllWindows();
			MainApplicationController.CloseExtensionPlugins();
			CloseMainUIWindowManager();

			SCEnvironmentManager.SmartClientLoggedOff();
			MainApplicationController.FireDrarivelSmartClientLoggedOnOffEvent();

			MainApplicationController.FireLoginStateChangedEvent(false);

			SCClientControl.Instance.TelemetryClient.TrackEvent("User logged out");
			// Flushes the event just tracked, waiting at most
			// TelemetryFlushMaximumWaitMilliseconds.
			SCClientControl.Instance.TelemetryClient.FlushWithMaximumWait(TelemetryFlushMaximumWaitMilliseconds);

			_controllerManager.ApplicationController.StateManager.Save(tryLogoutFromRS, false);
			_controllerManager.ApplicationController.StateManager.Reset();

			_controllerManager.ApplicationController.VideoWallManager.UnsubscribeEvents();

			((ILoginNotification)_controllerManager).OnLogout();
			
			_controllerManager.ServiceChannelController.Disconnect();

			((OptionManager)_controllerManager.ApplicationController.OptionManager).Clear();
			_controllerManager.ApplicationController.LogServiceManager.Clear();

			ViewItemBase.ClearPluginViewItemTypes();

			// The thumbnail queue is cleared and then disposed.
			Platform.Data.ThumbnailQueue.Instance.Clear();
			Platform.Data.ThumbnailQueue.Instance.Dispose();

			_controllerManager.ApplicationController.ToastManager.DismissAllToasts();

			_controllerManager.ApplicationController.ExportManager.ClearExportData(false);

			_toastsViewModel.Close();

			// The configuration change tracker created in the constructor is disposed here.
			_queryConfigurationChanges.Dispose();

			ActionsManager.Close();
			ViewAction.DetachControllerManager(_controllerManager);
			EventAction.DetachControllerManager(_controllerManager);
			OutputAction.DetachEvents();
			DRARIVELClientAction.DetachEvents();
			PresetAction.DetachControllerManager(_controllerManager);
			CacheCleanUpHelper.CleanGisMapCache(gisMapCacheCleanUpOption);

			// The dispatcher shutdown is forced before the server logout call below.
			Controllers.ControllerManager.ControllerManager.ForceDispatcherShutdown();

            _controllerManager.ServerCommandController.Logout(tryLogoutFromRS);
			
			_controllerManager.ApplicationController.OfflineManager.Logout();
            
            SCEnvironmentManager.DeInitialize();
			_logger?.LogInformation("User logged out");
			// Loggers are closed last, after the final log entry.
			MainApplicationController.CloseAllLoggers();
		}

		/// <summary>Shutdown controller manager</summary>
		protected internal void ShutdownControllerManager()
		{
			// The public ControllerManager property is not changed here; only the static field is
			// set to null.
			_controllerManager.Dispose();
			_controllerManager = null;
		}

		private void AuditLogUserLogOut()
		{
			// Writes one logout audit entry for each connected server.
			foreach (var serverId in _controllerManager.ServerCommandController.ConnectedServerIds)
			{
				AuditLogUserLogOutForServer(serverId);
			}
		}

		private void AuditLogUserLogOutForServer(Guid serverId)
		{
			try
			{
				// Servers with a version of 0 or less, or whose version lookup throws, get no
				// logout audit entry; a thrown exception is logged.
				if (_controllerManager.ServerCommandController.GetServerVersion(false, serverId) <= 0)
				{
					return;
				}
			}
			catch (Exception auditLogUserLoggedOutException)
			{
				_logger?.LogError("An error occurred while audit logging logout message. Message: {ExceptionMessage}",
				                         auditLogUserLoggedOutException.Message);
				return;
			}

			var recorderName = _controllerManager.ServerCommandController.GetServerName(serverId);
			var token = _controllerManager.ServerCommandController.GetLoginToken(serverId);

			var userLogoutLogger = GetUserLogOutLogger(serverId);

			// The user logout logger call is skipped when no logger exists for the server, but the
			// audit log body is sent either way.
			userLogoutLogger?.UserLoggedOut(token, serverId.ToString(), recorderName, String.Empty, String.Empty, DateTime.Now);
			var body = new VideoOS.RemoteClient.Application.Managers.AuditLog.ServerLogBodies.AuditServerLogsBody(
				"AuditUserLoggedOut",
				Managers.AuditLog.LogLevel.Info,
				VideoOS.Shared.Log.AuditType.Logout,
				ResourceType.Server,
				VideoOS.Shared.Log.AccessGranted.Granted,
				serverId);
			_controllerManager.ApplicationController.AuditLogServiceManager.LogMessage(body);
		}

		private VideoOS.Log.SmartClient_en_US.SmartClient.User.LogOut GetUserLogOutLogger(Guid serverId)
		{
			// Fetches the server's logout logger from the log service manager; ProceedLoginAsync
			// already calls this for each connected server after login.
			return _controllerManager.ApplicationController.LogServiceManager.GetUserLogOutLogger(serverId);
		}

		/// <summary>
		/// Set last known display name from current server configuration to all known entities (camera view items).
		/// </summary>
		protected void UpdateLastKnownDisplayNames(ISystemInformation systemInformation, RemoteClientConfiguration configuration)
		{
			// Compares each camera view item's stored name with the current camera name and writes
			// only when they differ. Items whose camera is not in the configuration keep their old
			// name.
			IList allViews = configuration.ViewGroupManager.GetAllViews();
			foreach (View view in allViews)
			{
				foreach (var viewItem in view.ViewItems)
				{
					if (viewItem is CameraViewItem)
					{
						Camera camera = systemInformation.ServerConfiguration.GetCamera(((CameraViewItem)viewItem).DefaultCameraId);
						if (camera != null && ((CameraViewItem)viewItem).LastKnownDefaultCameraDisplayName != camera.Name)
						{
							((CameraViewItem)viewItem).LastKnownDefaultCameraDisplayName = camera.Name;
						}
					}
				}
			}
		}

		/// <summary>
		/// Update the PluginConfigurations as a XMLDocument to be used by the plug-in. Currently as empty wrappers, just to have the possibility to fill it in in the future
		/// </summary>
		protected void UpdatePluginConfigurations()
		{
			// Note there are no Document implementations towards any data yet.
			//Set plugin configuration
			foreach (IPlugin plugin in CommonUtility.Plugin.PluginManager.GetPluginsOfType(typeof(IPlugin), false))
			{
				// Each plugin gets a new empty XmlDocument every time this runs.
				XmlDocument doc = new XmlDocument();
				plugin.SetPluginConfiguration(doc);
			}
		}

		/// <summary>
		/// Sets user logged on session state.
		/// </summary>
		/// <param name="state"></param>
		/// <param name="showDialog">True if the ConfirmRestoreViewsOnLogOnWindow dialog should be used to provide the option to restore views. Should be false when restore is triggered from a config change.</param>
		protected static Guid SetUserLoggedOnSessionState(UserLoggedOnSessionState state, bool showDialog)
		{
			// First calls both restore methods with true and checks the returned counts; only a
			// non-zero count means there is something to restore. The RestoreViewsOnLogOn option
			// then decides: DontAsk_Restore restores what exists without asking, Ask may show the
			// dialog, and any other value restores nothing. The later restore calls pass false,
			// and the main window call supplies the returned workroom id; Guid.Empty means none.
			Guid activeWorkroomGuid = Guid.Empty;
			bool restoreMainWindowState = false;
			if (state.MainWindowStateInfo != null && _controllerManager.MultiWindowController.RestoreFromMainWindowStateInfo(state.MainWindowStateInfo, true).Item1 !=0)
			{
				restoreMainWindowState = true;
			}

			bool restoreMultiWindowState = false;
			if (state.MultiWindowStateInfo != null && _controllerManager.MultiWindowController.RestoreFromMultiWindowStateInfo(state.MultiWindowStateInfo, true) != 0)
			{
				restoreMultiWindowState = true;
			}

			var restoreWindows = false;
			var restoreWorkrooms = false;

			// If there is something to restore
			if (restoreMainWindowState || restoreMultiWindowState)
			{
				var restoreViewsOption = _controllerManager.ApplicationController.OptionManager.GetOption(OptionId.RestoreViewsOnLogOn) as EnumOption;
				if (restoreViewsOption != null)
				{
					switch ((OptionStartView)restoreViewsOption.Value)
					{
						case OptionStartView.DontAsk_Restore:
							if (restoreMainWindowState)
							{
								restoreWorkrooms = true;
							}
							if (restoreMultiWindowState)
							{
								restoreWindows = true;
							}
							break;

						case OptionStartView.Ask:
							// The timeout defaults to 10 and comes from the registry when the
							// value parses: "5" gives 5, "0" falls back to 10 and "-1" skips the
							// dialog. A missing or non-numeric value keeps 10.
							int autoCloseTimeout = 10;
							// The dialog timeout can be overridden in the registry
							string appDataKey = Common.ApplicationDataPath.BuildApplicationDataRegistryPath();
							string timeoutStr = Microsoft.Win32.Registry.GetValue(appDataKey, RESTORE_VIEWS_TIMEOUT, "") as string;
							int parsedTimeout;
							if (timeoutStr != null && Int32.TryParse(timeoutStr, out parsedTimeout))
							{
								autoCloseTimeout = parsedTimeout;
								if (autoCloseTimeout < 0)
								{
									showDialog = false;
								}
								else if (autoCloseTimeout == 0)
								{
									autoCloseTimeout = 10;
								}
							}

							// Without a dialog, Ask restores whatever was found, just as
							// DontAsk_Restore does.
							restoreWorkrooms = restoreMainWindowState;
							restoreWindows = restoreMultiWindowState;

							if (showDialog)
							{
								ConfirmRestoreViewsOnLogOnWindow confirmRestoreViewsOnLogOnWindow = new ConfirmRestoreViewsOnLogOnWindow();
								confirmRestoreViewsOnLogOnWindow.Owner = System.Windows.Application.Current.MainWindow;

								// The checkbox is disabled when the option is forced by the server
								if (restoreViewsOption.FollowServer == OptionBase.FollowServerType.Forced)
								{
									confirmRestoreViewsOnLogOnWindow.DoNotShowThisAgainCheckBoxEnabled = false;
								}
								else
								{
									confirmRestoreViewsOnLogOnWindow.DoNotShowThisAgainCheckBoxEnabled = true;
								}

								confirmRestoreViewsOnLogOnWindow.AutoCloseTimeout = autoCloseTimeout;

								bool? showDialogResult = confirmRestoreViewsOnLogOnWindow.ShowDialog();

								// Yes restores both, and with the box ticked stores
								// DontAsk_Restore. No restores nothing, and a ticked box stores
								// DontAsk_DoNotRestore. A null dialog result restores nothing. A
								// server-forced option is never changed, and an option set through
								// the checkbox stops following the server.
								if (showDialogResult.HasValue)
								{
									if (showDialogResult.Value)
									{
										restoreWorkrooms = true;
										restoreWindows = true;
										if (confirmRestoreViewsOnLogOnWindow.DoNotShowThisAgainCheckBoxChecked.HasValue)
										{
											if (confirmRestoreViewsOnLogOnWindow.DoNotShowThisAgainCheckBoxChecked.Value)
											{
												// Protect the user option from change by server side if the user set it with the checkbox
												if (restoreViewsOption.FollowServer != OptionBase.FollowServerType.Forced)
												{
													restoreViewsOption.SetValue(OptionStartView.DontAsk_Restore);
													restoreViewsOption.FollowServer = OptionBase.FollowServerType.Disabled;
												}
											}
										}
									}
									else
									{
										restoreWorkrooms = false;
										restoreWindows = false;
										if (confirmRestoreViewsOnLogOnWindow.DoNotShowThisAgainCheckBoxChecked.HasValue)
										{
											if (confirmRestoreViewsOnLogOnWindow.DoNotShowThisAgainCheckBoxChecked.Value)
											{
												// Protect the user option from change by server side if the user set it with the checkbox
												if (restoreViewsOption.FollowServer != OptionBase.FollowServerType.Forced)
												{
													restoreViewsOption.SetValue(OptionStartView.DontAsk_DoNotRestore);
													restoreViewsOption.FollowServer = OptionBase.FollowServerType.Disabled;
												}
											}
										}
									}
								}
								else
								{
									restoreWorkrooms = false;
									restoreWindows = false;
								}

								// Only the restore option is saved, and only when the dialog
								// changed it.
								if (restoreViewsOption.IsDirty)
								{
									List<OptionBase> list = new List<OptionBase>();
									list.Add(restoreViewsOption);
									((OptionManager)_controllerManager.ApplicationController.OptionManager).Save(list, true);
								}
							}
							break;

						default:
							break;
					}
				}

				if (restoreWorkrooms)
				{
					activeWorkroomGuid = _controllerManager.MultiWindowController.RestoreFromMainWindowStateInfo(state.MainWindowStateInfo, false).Item2;
				}
				if (restoreWindows)
				{
					_controllerManager.MultiWindowController.RestoreFromMultiWindowStateInfo(state.MultiWindowStateInfo, false);
				}
			}
			// Sends one telemetry event per window after the restore, with the window number, the
			// tab count and the number of linked workrooms.
			_controllerManager.MultiWindowController.GetAllWindowManagers().ForEach(wnd => _controllerManager.ApplicationController.TelemetryManager.TrackEvent("Window restored",
				new Dictionary<string, string>
				{
					{"Window number", wnd.WindowNumber.ToString(CultureInfo.InvariantCulture)},
					{"Tabs count", wnd.WorkroomController.Workrooms.Count().ToString(CultureInfo.InvariantCulture)},
					{ "Linked workrooms count", wnd.WorkroomController.Workrooms.Count(i => i.LinkedWorkroomParent != null).ToString(CultureInfo.InvariantCulture) }
				}));
			return activeWorkroomGuid;
		}

		/// <summary>
		/// Save the current user state
		/// </summary>
		protected Application.UserLoggedOnSessionState GetUserLoggedOnSessionState()
		{
			// Snapshot of the current main and multi-window state, used before a reload and when
			// saving at logout.
			var state = new UserLoggedOnSessionState();
			state.MainWindowStateInfo = _controllerManager.MultiWindowController.GetMainWindowStateInfo();
			state.MultiWindowStateInfo = _controllerManager.MultiWindowController.GetMultiWindowStateInfo();

			return state;
		}

		/// <summary>
		/// Load the current user state
		/// </summary>
		protected void LoadUserLoggedOnSessionState()
		{
			var state = new UserLoggedOnSessionState();

			// Does nothing without a configuration. Otherwise it restores from the saved settings
			// and allows the dialog, unlike the reload path, which passes false.
			if (_controllerManager.ApplicationController.Configuration != null)
			{
				state.MainWindowStateInfo = _controllerManager.ApplicationController.Configuration.LocalSettingManager.GetUserServerSetting(MainWindowStateSettingsId);
				state.MultiWindowStateInfo = _controllerManager.ApplicationController.Configuration.LocalSettingManager.GetUserServerSetting(MultiWindowStateSettingsId);
				SetUserLoggedOnSessionState(state, true);
			}
		}

		protected void SaveUserLoggedOnLocalSettings()
		{
			// Writes both state documents under the keys LoadUserLoggedOnSessionState reads, and
			// needs Configuration to be set.
			var state = GetUserLoggedOnSessionState();
			_controllerManager.ApplicationController.Configuration.LocalSettingManager.SetUserServerSetting(MainWindowStateSettingsId, state.MainWindowStateInfo);
			_controllerManager.ApplicationController.Configuration.LocalSettingManager.SetUserServerSetting(MultiWindowStateSettingsId, state.MultiWindowStateInfo);
		}

		/// <summary>
		/// Brings the application on top
		/// </summary>
		private void BringToFront()
		{
			_hostView.Activate();
		}

		/// <summary>
		/// Sets the window state depending of a System Option
		/// </summary>
		private void SetWindowState()
		{
			// Only FullScreen, Maximized and Last change the window. Any other start mode, or a
			// missing option, leaves the window as the host opened it.
			var applicationStartModeOption = _controllerManager.ApplicationController.OptionManager.GetOption(OptionId.ApplicationStartMode) as EnumOption;
			if (applicationStartModeOption != null)
			{
				switch ((OptionApplicationStartMode)applicationStartModeOption.Value)
				{
					case OptionApplicationStartMode.FullScreen:
						MainWindowManager.EnterFullScreen();
						break;

					case OptionApplicationStartMode.Maximized:
						MainWindowManager.Maximize();
						break;

					case OptionApplicationStartMode.Last:
						SetPersistedWindowState();
						break;
				}
			}
		}

		/// <summary>
		/// Method used to set the window state that was persisted when the user last logged out.
		/// </summary>
		private void SetPersistedWindowState()
		{
			// Reverses the state handler above: the Fullscreen flag wins over the stored window
			// state. An unknown stored state throws.
			if (MainWindowManager.PersistWindowState.Fullscreen)
			{
				MainWindowManager.EnterFullScreen();
				return;
			}

			switch (MainWindowManager.PersistWindowState.WindowState)
			{
				case Common.PersistWindowState.WindowStates.Normal:
					MainWindowManager.Restore();
					break;
				case Common.PersistWindowState.WindowStates.Minimized:
					MainWindowManager.Minimize();
					break;
				case Common.PersistWindowState.WindowStates.Maximized:
					MainWindowManager.Maximize();
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}
		}

		/// <summary>
		/// CreateMainUIWindowManager
		/// </summary>
		private void CreateMainUIWindowManager()
		{
			// Pairs with CloseMainUIWindowManager. It subscribes the host view and main UI
			// handlers with +=, so creating twice without a close in between would subscribe them
			// twice. It builds the window manager, its persisted window state and the main UI
			// component, places the component into the host and then selects the window manager as
			// the active window.
			var mainWindowManager = _controllerManager.MultiWindowController.CreateMainUIWindowManager();

			mainWindowManager.PersistWindowState = new Common.PersistWindowState(_hostView, ApplicationDataPath.BuildApplicationDataFilePath(), _controllerManager.ApplicationController.FileManager);
			((UI.IApplicationWindow)_hostView).Initialize(mainWindowManager);

			_mainUIComponent = new UI.MainUIComponent(mainWindowManager);

			_hostView.SetMainControl(_mainUIComponent.WpfControl);

			_hostView.Activated += HostView_Activated;
			_hostView.LocationChanged += HostView_LocationChanged;
			_hostView.SizeChanged += HostView_SizeChanged;
			_mainUIComponent.UpdateTitleBarText();
			_mainUIComponent.LoginLogoutEvent += MainUIComponent_LoginLogoutEvent;

			_controllerManager.MultiWindowController.SelectWindow(mainWindowManager);
		}

		private static Task SendStartupTelemetryInformationAsync(SystemInformation systemInformation, SystemLicenseInfo systemLicenseInfo)
		{
			// The telemetry details are built on the caller's thread before Task.Run; only the
			// TrackEvent calls run in the background.
			var clientTelemetrySpecifics = new SCTelemetrySpecifics(systemLicenseInfo, Version);
			return Task.Run(() =>
			{
				try
				{
					SCClientControl.Instance.TelemetryClient.TrackEvent("Session started", TelemetryBuilder.BuildSessionStartedProperties(systemInformation, clientTelemetrySpecifics));
					SCClientControl.Instance.TelemetryClient.TrackEvent("User logged in");
					SCClientControl.Instance.TelemetryClient.TrackEvent("Startup options", TelemetryBuilder.BuildSmartClientProfileProperties(MainApplicationController.OptionManager));
				}
				catch (Exception ex)
				{
					_logger?.LogWarning(ex, "Telemetry background send failed");
				}
			});
		}

		/// <summary>
		/// Close down main window manager
		/// </summary>
		private void CloseMainUIWindowManager()
		{
			// Removes the host handlers added by CreateMainUIWindowManager, then disposes the main
			// UI component and closes the persisted window state and the window manager. Each part
			// is skipped when it is already gone.
			_hostView.Activated -= HostView_Activated;
			_hostView.LocationChanged -= HostView_LocationChanged;
			_hostView.SizeChanged -= HostView_SizeChanged;

			if (_mainUIComponent != null)
			{
				_mainUIComponent.LoginLogoutEvent -= MainUIComponent_LoginLogoutEvent;
				_mainUIComponent.Dispose();
				_mainUIComponent = null;
			}

			if (MainWindowManager != null)
			{
				MainWindowManager.PersistWindowState.Close();
				_controllerManager.MultiWindowController.CloseMainUIWindowManager();
			}
		}

		private static void LogServerInfoAndAutheticationType(Guid serverId, bool isMaster)
		{
			// Logs version and product name only when the server info and its product info are
			// available.
			IServerInfo info = _controllerManager.ServerCommandController.GetServerInfo(serverId);
			if (info != null && info.ServerProductInfo != null)
			{
				 _logger.LogInformation("Server info: {MajorVersion}.{MinorVersion}.{ServiceVersion}  Name: {ProductName}. IsRoot: {IsRoot}", info.ServerProductInfo.MajorVersion, info.ServerProductInfo.MinorVersion, info.ServerProductInfo.ServiceVersion, info.ServerProductInfo.ProductName, isMaster);
			}

			IClientCredentials clientCredentials = _controllerManager.ServerCommandController.GetCredentials(serverId);
			if (clientCredentials != null)
			{
				// Only OAuthSecure counts as secure. The switch gives each authentication kind a
				// label, and both legacy Windows variants share one label.
				var oauthSecure = clientCredentials.ServerAuthentication == WebService.Common.ServerAuthentication.OAuthSecure ? "secure" : "unsecure";
				string scope;
				switch (clientCredentials.ServerAuthentication)
				{
					case WebService.Common.ServerAuthentication.OAuthSecure:
						scope = "TLS OAuth";
						break;
					case WebService.Common.ServerAuthentication.OAuthUnsecure:
						scope = "HTTP OAuth";
						break;
					case WebService.Common.ServerAuthentication.LegacyBasic:
						scope = "Legacy Basic";
						break;
					case WebService.Common.ServerAuthentication.LegacyWindows:
					case WebService.Common.ServerAuthentication.LegacyWindowsCurrentUser:
						scope = "Legacy Windows";
						break;
					default:
						scope = "Unknown";
						break;
				}

				_logger.LogDebug("Connected {OAuthSecure} using {Endpoint} endpoint", oauthSecure, scope);
			}
		}
		#endregion
		#region Private classes
		/// <summary>
		/// Carries one reload between the UI thread and the background fetch: its input (user
		/// state, fetch type), its output (SystemInformation or Exception) and the cancellation
		/// source whose token both Task.Run and the fetch use. It owns that source and disposes it
		/// once; later Dispose calls do nothing.
		/// </summary>
		private class ReloadConfigurationThreadState : IDisposable
		{
			private CancellationTokenSource _cancellationTokenSource;
			private bool _disposed;

			public ReloadConfigurationThreadState()
			{
				_cancellationTokenSource = new CancellationTokenSource();
			}

			public Exception Exception { get; set; }
			public UserLoggedOnSessionState UserState { get; set; }
			public SystemInformation SystemInformation { get; set; }
			public Controllers.ApplicationController.FetchType FetchType { get; set; }
			public CancellationToken CancellationToken => _cancellationTokenSource.Token;

			protected virtual void Dispose(bool disposing)
			{
				if (!_disposed && disposing)
				{
					_disposed = true;
					_cancellationTokenSource.Dispose();
				}
			}

			public void Dispose()
			{
				Dispose(true);
				GC.SuppressFinalize(this);
			}
		}
		#endregion
	}
}
