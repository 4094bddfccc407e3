/*
 * Backs the tray control. It starts a StatusObserver that writes ServiceStatus and
 * IsServiceRunning into this view model. It also watches two log folders, the event server's logs
 * and their DRARIVELLogs subfolder, through LogDirectoryObserver instances whose events set the
 * availability flags and refresh an open preview window. Starting, stopping and restarting the
 * service, and the configuration password form, run in a separate process: the current executable
 * is relaunched elevated with a command-line switch. Each preview window is created on first
 * request, reused while open and dropped on close, and its folder is observed only for that span.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Forms;
using System.ServiceProcess;
using VideoOS.Event.Server.TrayController.Helper;
using VideoOS.Event.Server.TrayController.Logs;
using VideoOS.Event.Server.TrayController.Resources;
using VideoOS.Event.Server.TrayController.Service;
using VideoOS.Event.Server.TrayController.UI.Views;
using VideoOS.EventServer.Util.Resources;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.Event.Server.TrayController.UI.ViewModels
{
    internal class TrayControllerViewModel : ViewModelBase, IDisposable
    {
        #region Fields

        private readonly TrayControllerControl _trayControllerControl;
        private bool _isServiceRunning;
        private bool _isEVSLogFileAvailable;
        private bool _isDRARIVELLogFileAvailable;
        private string _serviceStatus;
        private StatusObserver _statusObserver;
        private bool _disposed;
        private ServiceController _serviceController;
        private LogDirectoryObserver _evsLogsDirectoryObserver;
        private LogDirectoryObserver _drarivelLogsDirectoryObserver;
        private PreviewLogsWindow _previewEVSLogsWindow;
        private PreviewLogsWindow _previewDRARIVELLogsWindow;
        /// <summary>
        /// Win32 ERROR_CANCELLED, which Process.Start reports when the user declines the elevation
        /// prompt; StartServerConfigurator uses it to suppress the error box.
        /// </summary>
        private const int UacPromptCancelledErrorCode = 1223;

        #endregion

        #region Constructors

        public TrayControllerViewModel(TrayControllerControl trayControllerControl)
        {
            _trayControllerControl = trayControllerControl;
            // This view model owns the ServiceController and disposes it in Dispose;
            // StatusObserver only borrows it.
            _serviceController = new ServiceController(OemResources.EventServerServiceName);
            _statusObserver = new StatusObserver(trayControllerControl, _serviceController);
            _statusObserver.Start();
            var evsLogsDirectory = new LogDirectory(new DirectoryInfo(Path.Combine(OemResources.DataDirectory, "logs")));
            _evsLogsDirectoryObserver = new LogDirectoryObserver(evsLogsDirectory);
            _evsLogsDirectoryObserver.LogAvailabilityChanged += EVSLogsDirectoryObserver_LogAvailabilityChanged;
            _evsLogsDirectoryObserver.NewLogFileAvailable += EVSLogsDirectoryObserver_NewLogFileAvailable;
            // The flags are seeded from the observers here; afterwards the LogAvailabilityChanged
            // handlers update them.
            IsEVSLogFileAvailable = _evsLogsDirectoryObserver.IsLogFileAvailable;
            var drarivelLogsDirectory = new LogDirectory(new DirectoryInfo(Path.Combine(OemResources.DataDirectory, @"logs\DRARIVELLogs")));
            _drarivelLogsDirectoryObserver = new LogDirectoryObserver(drarivelLogsDirectory);
            _drarivelLogsDirectoryObserver.LogAvailabilityChanged += DRARIVELLogsDirectoryObserver_LogAvailabilityChanged;
            _drarivelLogsDirectoryObserver.NewLogFileAvailable += DRARIVELLogsDirectoryObserver_NewLogFileAvailable;
            IsDRARIVELLogFileAvailable = _drarivelLogsDirectoryObserver.IsLogFileAvailable;
            StartServiceCommand = new DelegateCommand(_ => StartService());
            RestartServiceCommand = new DelegateCommand(_ => RestartService());
            StopServiceCommand = new DelegateCommand(_ => StopService());
            ShowEVSLogsCommand = new DelegateCommand(_ => PreviewEVSLogs());
            ShowDRARIVELLogsCommand = new DelegateCommand(_ => PreviewDRARIVELLogs());
            ShowEnterSystemConfigurationPasswordCommand = new DelegateCommand(_ => OpenEnterSystemConfigurationPasswordForm());
            ServerConfiguratorCommand = new DelegateCommand(_ => StartServerConfigurator());
            ExitCommand = new DelegateCommand(_ => Exit());
        }

        #endregion

        #region Properties

        public static string About => String.Format(System.Globalization.CultureInfo.CurrentCulture, Strings.VersionAndBuildNumber, AssemblyInfo.DisplayVersion, "30");

        /// <summary>
        /// Get and set are not symmetric. The setter stores the bare status text from
        /// StatusObserver, and the getter wraps it in the Strings.Status format, so reading back
        /// returns the formatted text, not the stored value.
        /// </summary>
        public string ServiceStatus
        {
            get => String.Format(System.Globalization.CultureInfo.CurrentCulture, Strings.Status, _serviceStatus);
            set => SetProperty(ref _serviceStatus, value, "ServiceStatus");
        }

        public bool IsServiceRunning
        {
            get => _isServiceRunning;
            set => SetProperty(ref _isServiceRunning, value, "IsServiceRunning");
        }

        public bool IsEVSLogFileAvailable
        {
            get => _isEVSLogFileAvailable;
            private set => SetProperty(ref _isEVSLogFileAvailable, value, "IsEVSLogFileAvailable");
        }

        public bool IsDRARIVELLogFileAvailable
        {
            get => _isDRARIVELLogFileAvailable;
            private set => SetProperty(ref _isDRARIVELLogFileAvailable, value, "IsDRARIVELLogFileAvailable");
        }

        public DelegateCommand StartServiceCommand { get; private set; }

        public DelegateCommand RestartServiceCommand { get; private set; }

        public DelegateCommand StopServiceCommand { get; private set; }

        public DelegateCommand ShowEVSLogsCommand { get; private set; }

        public DelegateCommand ShowDRARIVELLogsCommand { get; private set; }

        public DelegateCommand ShowEnterSystemConfigurationPasswordCommand { get; private set; }

        public DelegateCommand ServerConfiguratorCommand { get; private set; }

        public DelegateCommand ExitCommand { get; private set; }

        #endregion

        #region Private methods

        private static void StartService()
        {
            RunServiceCommand("-startservice");
        }

        private static void RestartService()
        {
            RunServiceCommand("-restartservice");
        }

        private static void StopService()
        {
            RunServiceCommand("-stopservice");
        }

        /// <summary>
        /// Public, unlike the other actions. It launches nothing when ProcessHelper reports a
        /// process with this executable's name running under the current user; otherwise it
        /// relaunches elevated with -entersysconfigpass.
        /// </summary>
        public void OpenEnterSystemConfigurationPasswordForm()
        {
            if (ProcessHelper.IsProcessRunningByCurrentUser($"{Assembly.GetExecutingAssembly().GetName().Name}.exe"))
            {
                return;
            }

            RunServiceCommand("-entersysconfigpass");
        }

        private static void RunServiceCommand(string command)
        {
            // The new instance gets the same executable path, with one switch as its whole
            // argument list. The runas verb, which asks Windows for elevation, needs
            // UseShellExecute set to true. The caller does not wait, disposing the Process
            // releases only its handle, and any start failure, not just a cancelled prompt, is
            // dropped silently.
            using (var process = new Process())
            {
                process.StartInfo.FileName = Process.GetCurrentProcess().MainModule.FileName;
                process.StartInfo.Arguments = command;
                process.StartInfo.UseShellExecute = true;
                process.StartInfo.Verb = "runas";

                try
                {
                    process.Start();
                }
                catch (Win32Exception)
                {
                    // user most likely clicked Cancel in UAC precursor form
                }
            }
        }

        private void PreviewEVSLogs()
        {
            // A window exists only from the first request until its Closed event; a later request
            // while it is open just calls Show on the same window.
            if (_previewEVSLogsWindow == default(PreviewLogsWindow))
            {
                _evsLogsDirectoryObserver.StartObserving();
                _previewEVSLogsWindow = new PreviewLogsWindow(Path.Combine(OemResources.DataDirectory, "logs"));
                // Clearing the field lets the next request build a fresh window, and observation
                // stops so the folder is watched only while a preview is open.
                _previewEVSLogsWindow.Closed += (a, b) =>
                {
                    _previewEVSLogsWindow = null;
                    _evsLogsDirectoryObserver.StopObserving();
                };
            }

            _previewEVSLogsWindow.Show();
        }

        private void PreviewDRARIVELLogs()
        {
            // Same lifecycle as PreviewEVSLogs, for the DRARIVELLogs subfolder.
            if (_previewDRARIVELLogsWindow == default(PreviewLogsWindow))
            {
                _drarivelLogsDirectoryObserver.StartObserving();
                _previewDRARIVELLogsWindow = new PreviewLogsWindow(Path.Combine(OemResources.DataDirectory, @"logs\DRARIVELLogs"));
                _previewDRARIVELLogsWindow.Closed += (a, b) =>
                {
                    _previewDRARIVELLogsWindow = null;
                    _drarivelLogsDirectoryObserver.StopObserving();
                };
            }


            _previewDRARIVELLogsWindow.Show();
        }

        private void StartServerConfigurator()
        {
            // The path is the assembly's folder, one level up, then Server Configurator. With the
            // assembly in <root>\Tray, GetFullPath folds the .. and the result is <root>\Server
            // Configurator\ServerConfigurator.exe.
            var serverConfiguratorPath = Path.Combine(Path.GetFullPath(Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + @"\..\Server Configurator"), "ServerConfigurator.exe");
            if (!File.Exists(serverConfiguratorPath))
            {
                System.Windows.Forms.MessageBox.Show(Strings.MsgBoxServerConfiguratorApplicationNotFound, Strings.EventServerManager, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            Process process = null;

            try
            {
                process = new Process { StartInfo = { FileName = serverConfiguratorPath } };
                process.Start();
            }
            catch (Win32Exception e)
            {
                // A declined elevation prompt is ignored; any other start error is shown to the
                // user as an information box.
                if (e.NativeErrorCode != UacPromptCancelledErrorCode)
                {
                    System.Windows.Forms.MessageBox.Show(e.Message, Strings.EventServerManager, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            finally
            {
                // Dispose releases only the handle; the started configurator keeps running.
                process?.Dispose();
            }
        }

        private void Exit()
        {
            Dispose();
        }

        private void DRARIVELLogsDirectoryObserver_LogAvailabilityChanged(object sender, EventArgs e)
        {
            IsDRARIVELLogFileAvailable = _drarivelLogsDirectoryObserver.IsLogFileAvailable;
        }

        private void DRARIVELLogsDirectoryObserver_NewLogFileAvailable(object sender, EventArgs e)
        {
            // UpdateData changes window controls, so it is marshalled onto the UI thread. With no
            // preview window open, the event is ignored.
            if (_previewDRARIVELLogsWindow != null)
            {
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    ((PreviewLogsViewModel)_previewDRARIVELLogsWindow.DataContext).UpdateData();
                });
            }
        }

        private void EVSLogsDirectoryObserver_LogAvailabilityChanged(object sender, EventArgs e)
        {
            IsEVSLogFileAvailable = _evsLogsDirectoryObserver.IsLogFileAvailable;
        }

        private void EVSLogsDirectoryObserver_NewLogFileAvailable(object sender, EventArgs e)
        {
            // Same as the DRARIVEL handler, for the main log window.
            if (_previewEVSLogsWindow != null)
            {
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    ((PreviewLogsViewModel)_previewEVSLogsWindow.DataContext).UpdateData();
                });
            }
        }

        public void OnContextMenuOpened()
        {
            // Calls each observer's directory-change handler by hand, with a null sender and null
            // arguments, so the menu's log items can be refreshed when the menu opens even if no
            // preview window has started observing.
            _evsLogsDirectoryObserver.TargetDirectoryModified(null, null);
            _drarivelLogsDirectoryObserver.TargetDirectoryModified(null, null);
        }

        #endregion

        #region IDispose Members

        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                // The tray control and its notify icon are taken down first, before the service
                // objects are released.
                if (_trayControllerControl != default(TrayControllerControl))
                {
                    _trayControllerControl.notifyIconWrapper.Dispose();
                    _trayControllerControl.notifyIconWrapper = null;
                    _trayControllerControl.Close();
                }

                if (_serviceController != null)
                {
                    _serviceController.Dispose();
                    _serviceController = null;
                }

                if (_statusObserver != null)
                {
                    _statusObserver.Stop();
                    _statusObserver.Dispose();
                    _statusObserver = null;
                }

                StartServiceCommand = null;
                StopServiceCommand = null;
                RestartServiceCommand = null;
                ShowEVSLogsCommand = null;
                ShowDRARIVELLogsCommand = null;
                ServerConfiguratorCommand = null;
                ExitCommand = null;

                // The windows are closed while the observers still exist, because each Closed
                // handler calls StopObserving on the observer field, and that field is set to null
                // further down.
                if (_previewEVSLogsWindow != null)
                {
                    _previewEVSLogsWindow.Close();
                }

                if (_previewDRARIVELLogsWindow != null)
                {
                    _previewDRARIVELLogsWindow.Close();
                }

                if (_evsLogsDirectoryObserver != null)
                {
                    // Handlers are detached before Dispose so the observer no longer holds
                    // delegates pointing at this view model.
                    _evsLogsDirectoryObserver.LogAvailabilityChanged -= EVSLogsDirectoryObserver_LogAvailabilityChanged;
                    _evsLogsDirectoryObserver.NewLogFileAvailable -= EVSLogsDirectoryObserver_NewLogFileAvailable;
                    _evsLogsDirectoryObserver.Dispose();
                    _evsLogsDirectoryObserver = null;
                }

                if (_drarivelLogsDirectoryObserver != null)
                {
                    _drarivelLogsDirectoryObserver.LogAvailabilityChanged -= DRARIVELLogsDirectoryObserver_LogAvailabilityChanged;
                    _drarivelLogsDirectoryObserver.NewLogFileAvailable -= DRARIVELLogsDirectoryObserver_NewLogFileAvailable;
                    _drarivelLogsDirectoryObserver.Dispose();
                    _drarivelLogsDirectoryObserver = null;
                }

                _disposed = true;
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
