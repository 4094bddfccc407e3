/*
 * Polls the Windows service behind a ServiceController once a second and mirrors its state into
 * the tray: the notify icon, its tooltip, and the TrayControllerViewModel's ServiceStatus and
 * IsServiceRunning. Each timer tick refreshes the controller, maps its status to a ServiceStatus,
 * and pushes an update only when that value changes. A service reported as Running counts as
 * Running only after a success line has been found in the event server log; until then it shows as
 * Indeterminate. Polling begins only when Start is called, and Stop or Dispose ends it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.ServiceProcess;
using System.Timers;
using VideoOS.Event.Server.TrayController.Logs;
using VideoOS.Event.Server.TrayController.Resources;
using VideoOS.Event.Server.TrayController.UI.ViewModels;
using VideoOS.EventServer.Util.Resources;

namespace VideoOS.Event.Server.TrayController.Service
{
    internal class StatusObserver : IDisposable
    {
        #region Fields

        private TrayControllerControl _trayControllerControl;
        private ServiceController _serviceController;
        private LogHelper _logHelper;
        private Timer _timer;
        private bool _disposed;
        /// <summary>
        /// Last status pushed to the UI. It starts at the enum's default value, so a first reading
        /// equal to that value triggers no update.
        /// </summary>
        private ServiceStatus _serviceStatus;
        /// <summary>
        /// True once the log has shown the success line for the current run of the service. It is
        /// cleared whenever the service is seen in any other state, so each restart must be
        /// confirmed from the log again.
        /// </summary>
        private bool _succeedLineParsed;
        /// <summary>
        /// Icons are loaded from embedded resources named after the assembly. UpdateServiceStatus
        /// indexes both this map and _statusCollection, so each status GetCurrentStatus can return
        /// needs an entry in both; a missing key throws KeyNotFoundException.
        /// </summary>
        private Dictionary<ServiceStatus, Icon> _iconCollection = new Dictionary<ServiceStatus, Icon>
        {
            { ServiceStatus.Running, new Icon(Assembly.GetExecutingAssembly().GetManifestResourceStream($"{Assembly.GetExecutingAssembly().GetName().Name}.Resources.Icons.Event_server_tray_running.ico")) },
            { ServiceStatus.Starting, new Icon(Assembly.GetExecutingAssembly().GetManifestResourceStream($"{Assembly.GetExecutingAssembly().GetName().Name}.Resources.Icons.Event_server_tray_starting.ico")) },
            { ServiceStatus.Stopped, new Icon(Assembly.GetExecutingAssembly().GetManifestResourceStream($"{Assembly.GetExecutingAssembly().GetName().Name}.Resources.Icons.Event_server_tray_stopped.ico")) },
            { ServiceStatus.Stopping, new Icon(Assembly.GetExecutingAssembly().GetManifestResourceStream($"{Assembly.GetExecutingAssembly().GetName().Name}.Resources.Icons.Event_server_tray_stopping.ico")) },
            { ServiceStatus.Indeterminate, new Icon(Assembly.GetExecutingAssembly().GetManifestResourceStream($"{Assembly.GetExecutingAssembly().GetName().Name}.Resources.Icons.Event_server_tray_indeterminate.ico")) }
        };

        private Dictionary<ServiceStatus, string> _statusCollection = new Dictionary<ServiceStatus, string>
        {
            { ServiceStatus.Running, Strings.ServiceStatusRunning },
            { ServiceStatus.Starting, Strings.ServiceStatusStarting },
            { ServiceStatus.Stopped, Strings.ServiceStatusStopped },
            { ServiceStatus.Stopping, Strings.ServiceStatusStopping },
            { ServiceStatus.Indeterminate, Strings.ServiceStatusIndeterminate }
        };

        #endregion

        #region Constructors

        public StatusObserver(TrayControllerControl trayControllerControl, ServiceController serviceController)
        {
            _trayControllerControl = trayControllerControl;
            _serviceController = serviceController;
            var eventServerLogDirectory = new LogDirectory(new DirectoryInfo(Path.Combine(OemResources.DataDirectory, "logs")));
            _logHelper = new LogHelper(eventServerLogDirectory);
            // A service that is already running when the observer is created is taken as
            // confirmed, so its log is never searched for the success line.
            if (_serviceController.Status == ServiceControllerStatus.Running)
            {
                _succeedLineParsed = true;
            }

            // The timer is created stopped. Elapsed fires on a thread-pool thread, which is why
            // UpdateServiceStatus goes through the WPF dispatcher.
            _timer = new Timer(1000);
            _timer.Elapsed += TimerCallback;
        }

        #endregion

        #region Public members

        public void Start()
        {
            _timer.Start();
        }

        public void Stop()
        {
            _timer.Stop();
        }

        #endregion

        #region Private members

        private void TimerCallback(object sender, ElapsedEventArgs e)
        {
            // ServiceController caches Status; without Refresh every tick would read the same
            // value.
            _serviceController.Refresh();
            var currentStatus = GetCurrentStatus(_serviceController.Status);
            if (_serviceStatus != currentStatus)
            {
                _serviceStatus = currentStatus;
                UpdateServiceStatus();
            }
        }

        private void UpdateServiceStatus()
        {
            // Invoke is synchronous, so the timer thread waits until the view model, icon and
            // tooltip are set on the UI thread. The tooltip is the application name, a dash and
            // the status text.
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                ((TrayControllerViewModel)_trayControllerControl.DataContext).ServiceStatus = _statusCollection[_serviceStatus];
                ((TrayControllerViewModel)_trayControllerControl.DataContext).IsServiceRunning = _succeedLineParsed;
                _trayControllerControl.notifyIconWrapper.NotifyIcon.Icon = _iconCollection[_serviceStatus];
                _trayControllerControl.notifyIconWrapper.NotifyIcon.Text = $"{OemResources.EventServerApplicationName} - {_statusCollection[_serviceStatus]}";
            });
        }

        private ServiceStatus GetCurrentStatus(ServiceControllerStatus serviceControllerStatus)
        {
            ServiceStatus result;
            switch (serviceControllerStatus)
            {
                case ServiceControllerStatus.Running:
                    if (!_succeedLineParsed)
                    {
                        // While the service is running but unconfirmed, the log is searched on
                        // every tick, and once a hit is found it is not searched again. Example:
                        // Stopped, then StartPending gives Starting; Running with no success line
                        // yet gives Indeterminate; the tick that finds the line gives Running.
                        _succeedLineParsed = _logHelper.ParseLogFileForSuccessLine();
                    }
                    result = _succeedLineParsed ? ServiceStatus.Running : ServiceStatus.Indeterminate;
                    break;
                case ServiceControllerStatus.Stopped:
                    result = ServiceStatus.Stopped;
                    break;
                case ServiceControllerStatus.StopPending:
                    result = ServiceStatus.Stopping;
                    break;
                case ServiceControllerStatus.StartPending:
                    result = ServiceStatus.Starting;
                    break;
                default:
                    result = ServiceStatus.Indeterminate;
                    break;
            }

            // Leaving Running, even for StartPending, clears the confirmation. The result already
            // computed above is not affected.
            if (_succeedLineParsed && serviceControllerStatus != ServiceControllerStatus.Running)
            {
                _succeedLineParsed = false;
            }

            return result;
        }

        #endregion

        #region IDisposable members

        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                // The ServiceController is only released here, not disposed;
                // TrayControllerViewModel, which created it, disposes it.
                if (_timer != null)
                {
                    _trayControllerControl = null;
                    _serviceController = null;
                    _timer.Elapsed -= TimerCallback;
                    _timer.Dispose();
                }

                _logHelper.Dispose();
                _logHelper = null;
                // Emptying both maps means the observer cannot be used again after Dispose.
                _iconCollection.Clear();
                _statusCollection.Clear();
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
