/*
 * Sets the display cultures, opens a machine-wide named event, then either runs one command-line
 * action and exits or starts the single per-user tray instance. Any command-line argument leads to
 * exactly one action: signalling the running instance to close, starting, restarting or stopping
 * the Event Server service, or checking the stored system configuration password. With no
 * argument, the instance creates the event if it could not be opened, builds the hidden tray
 * control and waits on the event. When the event is signalled, the tray view model is disposed and
 * the application shuts down on the UI thread. The static _waitHandle is the state shared by
 * startup, the close command and disposal.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.ServiceProcess;
using System.Threading;
using System.Windows;
using VideoOS.Event.Server.TrayController.Helper;
using VideoOS.Event.Server.TrayController.KeyManagement;
using VideoOS.Event.Server.TrayController.KeyManagement.Help;
using VideoOS.Event.Server.TrayController.KeyManagement.Log;
using VideoOS.Event.Server.TrayController.KeyManagement.UI;
using VideoOS.Event.Server.TrayController.Resources;
using VideoOS.EventServer.Util.Resources;
using VideoOS.Diagnostics.Logging;
using VideoOS.Utilities.Database;
using VideoOS.Utilities.Database.KeyManagement;
using System.Security.AccessControl;
using System.Security.Principal;

namespace VideoOS.Event.Server.TrayController
{
	/// <summary>
	/// <para>
	/// Interaction logic for App.xaml
	/// </para>
	/// Usage parameters:
	/// -close : close Event server TrayController application
	/// -startService : starts the Event Server service
	/// -restartService : restarts the Event Server service if the service already exists.
	/// -stopService : stops the Event Server service if service is running.
	/// -enterSysConfigPass : opens the form where user can enter the password and 
	///                    shows the notification about the configuration password.
	/// </summary>
	public partial class App : IDisposable
	{
		/// <summary>
		/// Static so the static GetOrCreateEventWaitHandler can fill it; it stays null when the
		/// event neither exists nor could be opened.
		/// </summary>
		private static EventWaitHandle _waitHandle;
		private readonly IServiceAccountNameProvider _serviceAccountNameProvider = new ServiceAccountNameProvider();
		private bool _disposed;
		private IKeyStorage _keyStorage;
		private ILogExt _logger;
		private readonly ILogExtProvider _logExtProvider = new EventServerTrayControllerLogExtProvider("logs", $"{OemResources.EventServerApplicationNameShort} TrayController");

		/// <summary>
		/// The "Global\" prefix places the event in the machine-wide kernel namespace, so instances
		/// in other sessions find the same object.
		/// </summary>
		private const string WaitHandleName = @"Global\VideoOS.Event.Server.TrayController";

		/// <summary>
		/// The finalizer passes true, so it also disposes the wait handle if Dispose was never
		/// called.
		/// </summary>
		~App()
		{
			Dispose(true);
		}

		public ILogExt Logger
		{
			get { return _logger ?? (_logger = _logExtProvider.Logger); }
		}

		private IKeyStorage KeyStorage
		{
			get
			{
				// Built once on first use, against the master SQL connection storage, and then
				// reused by every later password check and by the password form.
				if (_keyStorage == null)
				{
					SqlConnectionManager connectionManager = new SqlConnectionManager(new SqlConnectionSecureStorage(SqlConnectionServerType.MasterSql));
					_keyStorage = KeyStorageFactory.CreateKeyStorage(OemResources.CompanyNameShort, connectionManager, Logger);
				}
				return _keyStorage;
			}
		}

		#region Events processing

		private void Application_Startup(object sender, StartupEventArgs e)
		{
			// Changed country resource - set display cultures
			string uiCulture = System.Configuration.ConfigurationManager.AppSettings["LanguageCulture"];
			// Each setting is optional; a missing or empty value keeps the thread's current
			// culture.
			if (!string.IsNullOrEmpty(uiCulture))
				Thread.CurrentThread.CurrentUICulture = new CultureInfo(uiCulture);
			string culture = System.Configuration.ConfigurationManager.AppSettings["FormatCulture"];
			if (!string.IsNullOrEmpty(culture))
				Thread.CurrentThread.CurrentCulture = new CultureInfo(culture);

			// Index 0 is the executable path, so any option is at index 1 or later.
			string[] args = Environment.GetCommandLineArgs();

			// After this function you should be aware for which wait handle you are working for.
			// below this function, _waitHandle is always a valid object.
			GetOrCreateEventWaitHandler(WaitHandleName, false);
			OemResources.LoadAndValidate();

			// Only the first option is read, and it is upper-cased, so "-close" and "-Close" both
			// match "-CLOSE"; an unknown option runs no action but still shuts down.
			if (args.Length > 1)
			{
				switch (args[1].ToUpperInvariant())
				{
					case "-CLOSE":
						if (_waitHandle != null)
						{
							// Signalling the manual-reset event releases every registered wait on
							// it, so each running tray instance shuts itself down. If no event
							// could be opened, nothing is closed.
							_waitHandle.Set();
						}
						break;
					case "-STARTSERVICE":
						StartService();
						break;
					case "-RESTARTSERVICE":
						RestartService();
						break;
					case "-STOPSERVICE":
						StopService();
						break;
					case "-ENTERSYSCONFIGPASS":
						VerifySystemConfigurationPassword();
						break;
				}

				Shutdown();
				return;
			}

			var assemblyName = Assembly.GetExecutingAssembly().GetName().Name + ".exe";

			// Both conditions must hold. If the event exists but no process with this name runs
			// for the current user, startup continues, and the opened event is reused below, so a
			// later -close also ends this instance.
			if (_waitHandle != null && ProcessHelper.IsProcessRunningByCurrentUser(assemblyName))
			{
				MessageBox.Show(Strings.MsgBoxOnlyOneInstanseAllowedPerUser, Strings.MsgBoxOnlyOneInstanceAllowedCaption, MessageBoxButton.OK, MessageBoxImage.Information);
				Shutdown();
				return;
			}

			// We should have a new instance of this class at this point. Create a new wait handle, and show the tray control

			if (_waitHandle == null)
			{
				GetOrCreateEventWaitHandler(WaitHandleName, true);
			}

			var trayControllerControl = new TrayControllerControl();
			trayControllerControl.Hide();

			// This is a one-shot wait (executeOnlyOnce is true) with no timeout (-1). The callback
			// runs on a thread-pool thread, so it marshals to the dispatcher before it touches the
			// view model or calls Shutdown. It assumes the control's DataContext is a
			// TrayControllerViewModel.
			ThreadPool.RegisterWaitForSingleObject(
				_waitHandle,
				(object x, bool y) =>
				{
					Application.Current.Dispatcher.Invoke(() =>
					{
						((UI.ViewModels.TrayControllerViewModel)trayControllerControl.DataContext).Dispose();
						Shutdown();
					});
				},
				null,
				-1,
				true);
		}

		#endregion

		#region Services handling

		/// <summary>
		/// A service that is stopping gets up to 30 seconds to reach Stopped, and it is started
		/// only if it is not already running. Timeout, Win32 and invalid-operation errors are
		/// reported in a message box and not rethrown.
		/// </summary>
		private static void StartService()
		{
			using (var controller = new ServiceController(OemResources.EventServerServiceName))
			{
				try
				{
					if (controller.Status == ServiceControllerStatus.StopPending)
					{
						controller.WaitForStatus(ServiceControllerStatus.Stopped, TimeSpan.FromSeconds(30));
					}

					if (controller.Status != ServiceControllerStatus.Running)
					{
						controller.Start();
					}
				}
				catch (System.ServiceProcess.TimeoutException ex) { ShowServiceMessage(Strings.MsgBoxCannotStartTheServiceMessage, ex); }
				catch (System.ComponentModel.Win32Exception ex) { ShowServiceMessage(Strings.MsgBoxCannotStartTheServiceMessage, ex); }
				catch (InvalidOperationException ex) { ShowServiceMessage(Strings.MsgBoxCannotStartTheServiceMessage, ex); }
			}
		}

		/// <summary>
		/// Stop is requested only when the service accepts it, but the wait for Stopped always
		/// runs. An already stopped service passes straight through to Start, while a running
		/// service that cannot stop times out after 30 seconds and shows the restart error.
		/// </summary>
		private static void RestartService()
		{
			using (var controller = new ServiceController(OemResources.EventServerServiceName))
			{
				try
				{
					if (controller.CanStop)
					{
						controller.Stop();
					}

					controller.WaitForStatus(ServiceControllerStatus.Stopped, TimeSpan.FromSeconds(30));
					controller.Start();
				}
				catch (System.ServiceProcess.TimeoutException ex) { ShowServiceMessage(Strings.MsgBoxCannotRestartTheServiceMessage, ex); }
				catch (System.ComponentModel.Win32Exception ex) { ShowServiceMessage(Strings.MsgBoxCannotRestartTheServiceMessage, ex); }
				catch (InvalidOperationException ex) { ShowServiceMessage(Strings.MsgBoxCannotRestartTheServiceMessage, ex); }
			}
		}

		/// <summary>
		/// Stop is requested without waiting for the Stopped state, so no timeout can occur here.
		/// </summary>
		private static void StopService()
		{
			using (var controller = new ServiceController(OemResources.EventServerServiceName))
			{
				try
				{
					if (controller.CanStop)
					{
						controller.Stop();
					}
				}
				catch (System.ComponentModel.Win32Exception ex) { ShowServiceMessage(Strings.MsgBoxCannotStopTheServiceMessage, ex); }
				catch (InvalidOperationException ex) { ShowServiceMessage(Strings.MsgBoxCannotStopTheServiceMessage, ex); }
			}
		}
		#endregion

		#region System Configuration Password Key Handling

		private void VerifySystemConfigurationPassword()
		{
			if (!IsPasswordCorrect())
			{
				OpenEnterSystemConfigurationPasswordForm();
			}
			else
			{
				ShowConfigurationPasswordNotification();
			}
		}

		/// <summary>
		/// Returns true only when a key exists and the stored encrypted password decrypts with it.
		/// A missing key gives false, and a KeyStorageException is logged and also gives false.
		/// </summary>
		private bool IsPasswordCorrect()
		{
			bool passwordCorrect = false;
			try
			{
				if (KeyStorage.HasKey())
				{
					byte[] key = KeyStorage.GetKey();
					string encryptedPassword = KeyStorage.LoadPassword();
					passwordCorrect = KeyStorage.CanDecrypt(encryptedPassword, key);
				}
			}
			catch (KeyStorageException ex)
			{
				Logger.LogError(FormattableString.Invariant($"Failed to set password: {ex.ErrorType}{Environment.NewLine}{ex}"));
			}

			return passwordCorrect;
		}

		private void OpenEnterSystemConfigurationPasswordForm()
		{
			string serviceAccountName = _serviceAccountNameProvider.GetAccountName(Logger);
			// Both the form and its view model are disposed as soon as the modal dialog returns.
			using (SystemConfigurationPasswordForm form = new SystemConfigurationPasswordForm(new EventServerTrayControllerHelp(LogManager.GetLogger("MainApplication"))))
			using (SystemConfigurationPasswordViewModel viewModel = new SystemConfigurationPasswordViewModel(KeyStorage, serviceAccountName, Logger))
			{
				form.ViewModel = viewModel;
				form.Text = Strings.DialogSystemConfigurationPasswordEnterPasswordTitle;
				form.ShowDialog();
			}
		}

		private void ShowConfigurationPasswordNotification()
		{
			using (SystemConfigurationPasswordNotificationForm form = new SystemConfigurationPasswordNotificationForm())
			{
				form.Text = Strings.DialogSystemConfigurationNotificationCaption;
				form.ShowDialog();
			}
		}
		#endregion

		/// <summary>
		/// With create false, the method only tries to open the event, asking for the same
		/// Synchronize and Modify rights that creation grants. A missing event, an I/O error or
		/// denied access all leave _waitHandle null. With create true, it makes a manual-reset,
		/// initially unsignalled event whose ACL lets the World SID (Everyone) wait on and set it,
		/// so a process run by another user can still send -close.
		/// </summary>
		private static void GetOrCreateEventWaitHandler(string eventHandlerName, bool create)
		{
			if (!create)
			{
				try
				{
					// use try open so we don't seem like a "trigger-happy" virus...
					EventWaitHandle.TryOpenExisting(
						eventHandlerName,
						EventWaitHandleRights.Synchronize | EventWaitHandleRights.Modify,
						out _waitHandle);
				}
				catch (System.IO.IOException) { }
				catch (UnauthorizedAccessException) { }
			}
			else
			{
				bool created = false;
				var securitySetting = new EventWaitHandleSecurity();
				var accessRule = new EventWaitHandleAccessRule(
					new SecurityIdentifier(WellKnownSidType.WorldSid, null),
					EventWaitHandleRights.Modify | EventWaitHandleRights.Synchronize,
					AccessControlType.Allow);
				securitySetting.AddAccessRule(accessRule);
				_waitHandle = new EventWaitHandle(false, EventResetMode.ManualReset, eventHandlerName, out created, securitySetting);
			}
		}

		private static void ShowServiceMessage(string message, Exception ex)
		{
			// The inner exception's message is preferred when there is one. The resource message
			// takes the application name as its format argument.
			Exception innerException = ex.InnerException ?? ex;
			string errorMessage = string.Format(CultureInfo.InvariantCulture, message, OemResources.EventServerApplicationName);
			string resultMessage = $"{errorMessage}{Environment.NewLine}{Environment.NewLine}{string.Format(CultureInfo.CurrentCulture, Strings.MsgBoxErrorMessage, innerException.Message)}";
			MessageBox.Show(resultMessage, Strings.MsgBoxServicesCaption, MessageBoxButton.OK, MessageBoxImage.Warning);
		}

		/// <summary>
		/// The handle is released only on the disposing path, and at most once, because _disposed
		/// blocks repeat calls.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (_disposed || !disposing)
			{
				return;
			}

			if (_waitHandle != null)
			{
				_waitHandle.Dispose();
			}

			_disposed = true;
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
