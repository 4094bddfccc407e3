using System;
using Microsoft.Extensions.Logging;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Net.Sockets;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Security;
using System.Security.Permissions;
using System.ServiceProcess;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.ServiceController;
using VideoOS.Diagnostics.Logging;
using VideoOS.Server.Service.Properties;
using VideoOS.Utilities.Service;

namespace VideoOS.Server.Service
{
    public class ServerService : ServiceBase
    {
        private Thread _serverThread;
        private ManualResetEvent _serverThreadStopEvent = new ManualResetEvent(false);
        private StateProvider _stateProvider;
        private bool _runAsWindow;
        private int? _vmoPort;

        private MainForm _mainForm;

        public ServiceState State { get; private set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public ServerService()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gets called on service startup
        /// </summary>
        /// <param name="args">Command line arguments</param>
        static void Main(string[] args)
        {
            LogManager.ModifyLogParameter += LogManager_ModifyLogParameter;

            try
            {
                var dumpFolders = Directory.GetDirectories(OemResources.Instance.Server.CommonApplicationDataFolder, "dump*", SearchOption.TopDirectoryOnly);
                foreach (var dumpFolder in dumpFolders)
                {
                    try
                    {
                        Directory.Delete(dumpFolder, true);
                    }
                    catch (System.IO.IOException)
                    {
                    }
                    catch (UnauthorizedAccessException)
                    {
                    }
                }
            }
            catch (System.IO.IOException)
            {
            }
            
            ServerService server = new ServerService();

            bool yes = false;

            //No proper argument parsing here. Keeping it ultra-simple
            if (args.Length > 0)
            {
                foreach (string arg in args)
                {
                    // Parse parameters
                    if (arg.IndexOf("-window", StringComparison.CurrentCultureIgnoreCase) != -1
                         || arg.IndexOf("-x", StringComparison.CurrentCultureIgnoreCase) != -1)
                    {
                        server._runAsWindow = true;
                    }
                    else if (arg.IndexOf("-Y", StringComparison.CurrentCultureIgnoreCase) != -1)
                    {
                        yes = true;
                    }
                    else if (arg.IndexOf("-VMOPort:", StringComparison.CurrentCultureIgnoreCase) != -1)
                    {
                        server._vmoPort = Convert.ToInt32(arg.Substring("-VMOPort:".Length), CultureInfo.InvariantCulture);
                    }
                }
            }

            if (server._runAsWindow)
            {
                if (yes && DialogResult.OK != MessageBox.Show("Continue starting up?", "Startup Options", MessageBoxButtons.OKCancel, MessageBoxIcon.Question))
                {
                    return;
                }
                
                server._mainForm = new MainForm(server);
                server._mainForm.ShowDialog();
            }
            else
            {
                ServiceBase[] servicesToRun = new ServiceBase[1];
                servicesToRun[0] = server;
                ServiceBase.Run(servicesToRun);
            }
        }

        private void SetServiceRecoveryOptions(bool enableRecovery)
        {
            if (_runAsWindow)
                return;

            ServiceControllerPermission cp = new ServiceControllerPermission(ServiceControllerPermissionAccess.Control, ".", OemResources.Instance.Server.ServiceName);
            try
            {
                cp.Demand();
            }
            catch (System.Security.SecurityException)
            {
                return;
            }

            ServiceInstallerEx serviceInstaller1 = new ServiceInstallerEx();

            serviceInstaller1.FailCountResetTime = 600;

            // Setup recovering when service fails
            if (enableRecovery)
            {
                serviceInstaller1.FailureActions.Add(new FailureAction(RecoverAction.Restart, 60000));
                serviceInstaller1.FailureActions.Add(new FailureAction(RecoverAction.Restart, 60000));
                serviceInstaller1.FailureActions.Add(new FailureAction(RecoverAction.None, 60000));
            }
            else
            {
                serviceInstaller1.FailureActions.Add(new FailureAction(RecoverAction.None, 60000));
                serviceInstaller1.FailureActions.Add(new FailureAction(RecoverAction.None, 60000));
                serviceInstaller1.FailureActions.Add(new FailureAction(RecoverAction.None, 60000));
            }

            serviceInstaller1.UpdateServiceConfig();

            serviceInstaller1.Dispose();
        }

        /// <summary>
        /// Starts the service when it is running as a window
        /// </summary>
        public void StartFromWindow()
        {
            try
            {
                OnStart(null);
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                Process.GetCurrentProcess().Kill();
            }
        }

        /// <summary>
        /// Called by MainForm when application window is closed
        /// </summary>
        public void StopFromWindow()
        {
            try
            {
                OnStop();
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                Process.GetCurrentProcess().Kill();
            }
        }

        private string RelaySettingToTrayController(string name)
        {
            switch (name)
            {
                case "ProductVersion":
                    return AssemblyProductInfo.DisplayVersion;

                case "CompanyName":
                    return OemResources.Instance.App.Copyright;

                case "ApplicationName":
                    return OemResources.Instance.Server.ApplicationName;

                default:
                    return "";
            }
        }

        private Container components = null;

        /// <summary> 
        /// Sets up ServerService
        /// </summary>
        private void InitializeComponent()
        {
#if !MIPPLUS_USE_CERTIFICATE
            this.CanShutdown = true;
#endif
            this.ServiceName = OemResources.Instance.Server.ServiceName;
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Called by system - service startup
        /// </summary>
        /// <param name="args"></param>
        protected override void OnStart(string[] args)
        {            
            try
            {
                SetServiceRecoveryOptions(true);
                State = new ServiceState(RelaySettingToTrayController);
                ChangeStatus(ServiceStatus.StartPending);
                LogStatusMessage(Resources.StatusServerStarting);

                //
                // Initialize ServerConfig
                try
                {
                    if (_vmoPort.HasValue)
                    {
                        ServerAccessor.ServerConfig.Initialize(_vmoPort.Value);
                    }
                    else
                    {
                        ServerAccessor.ServerConfig.Initialize();
                    }
                }
                catch (ServerConfigInvalidException ex)
                {
                    ChangeStatus(ServiceStatus.Stopped);
                    LogStatusMessage(Resources.StatusFailedToReadConfig);
                    StringBuilder message = new StringBuilder();
                    message.AppendLine(Resources.StatusFailedToReadConfig);
                    message.AppendLine();
                    message.AppendLine("Message:");
                    message.AppendLine(ex.Message);
                    message.AppendLine();
                    message.AppendLine("Exception:");
                    message.AppendLine(ex.ToString());
                    AddEventLogEntry(message.ToString(), EventLogEntryType.Error);
                    throw new Exception(Resources.StatusFailedToReadConfig, ex);
                }

                //
                // Start StateProvider - for TrayController to connect to
                try
                {
                    _stateProvider = new StateProvider(State, ServerAccessor.ServerConfig.TrayControllerPort);
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    string message = String.Empty;
                    if (ex is SocketException)
                    {
                        SocketException socketException = ex as SocketException;
                        if (socketException.SocketErrorCode == SocketError.AddressAlreadyInUse)
                            message = String.Format(CultureInfo.InvariantCulture, Resources.StatusInformationProviderPortFailed, ServerAccessor.ServerConfig.TrayControllerPort);
                    }
                    else
                    {
                        message = String.Format(CultureInfo.InvariantCulture, Resources.StatusInformationProviderFailed, ex.Message);
                    }

                    throw new Exception(message);
                }

                //
                // Start ServerAccessor
                ServerAccessor.Instance.StatusMessage += OnStatusMessage;
#if !MIPPLUS_USE_CERTIFICATE
                ServerAccessor.Instance.ShutdownRequested += OnShutdownRequested;
#endif
                _serverThreadStopEvent.Reset();
                _serverThread = new Thread(ServerThreadFunction);
                _serverThread.Start();
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                ChangeStatus(ServiceStatus.Stopped);
                string message = string.Format(CultureInfo.InvariantCulture, Resources.StatusTerminateFatal, ex.Message);
                LogStatusMessage(message);
                Trace.WriteLine(ex.ToString());
                AddEventLogEntry(ex.ToString(), EventLogEntryType.Error);
                Thread.Sleep(1000);
                throw;
            }
        }

        private int _shutdownGate = 0;

        private void OnShutdownRequested(object sender, ShutdownRequestedEventArgs e)
        {
            // make sure OnStop is processed only once
            if (Interlocked.Exchange(ref _shutdownGate, 1) == 0)
            {
                LogStatusMessage(e.Message);
                Stop();
            }
        }

        /// <summary>
        /// Called by system - service shutdown
        /// </summary>
        protected override void OnStop()
        {
            ChangeStatus(ServiceStatus.StopPending);
            try
            {
                if (_serverThread != null && _serverThread.IsAlive)
                {
                    //stop the serverthread
                    _serverThreadStopEvent.Set();
                    if (!_serverThread.Join(30000))
                    {
                        LogStatusMessage(Resources.StatusShutdownKill);
                        AddEventLogEntry(Resources.StatusShutdownKill, EventLogEntryType.Error);
                        SetServiceRecoveryOptions(false);
                        //wait for the eventlog/sql-updates to finish (quick fix :-))
                        Thread.Sleep(1000);
                        Process.GetCurrentProcess().Kill();
                    }
                }
                _serverThreadStopEvent.Reset();
                _serverThread = null;

                //
                // Vi har stoppet recordingen - nu stopper vi statusprovideren
                _stateProvider.Stop();

                //
                // Stopper server-accessoren
                ServerAccessor.Instance.StatusMessage -= OnStatusMessage;
#if !MIPPLUS_USE_CERTIFICATE
                ServerAccessor.Instance.ShutdownRequested -= OnShutdownRequested;
#endif
                LogManager.CloseAllLoggers();
            }
            finally
            {
                ChangeStatus(ServiceStatus.Stopped);
            }
        }

        /// <summary>
        /// Accroding to msdn, if CanShutdown is set, OnShutdown is called on windows shutdown.
        /// On system shutdown, we have a few seconds to do what is important. What is that?
        /// 
        /// for now, calling OnStop should do the shutdown cleanup we require
        /// </summary>
        protected override void OnShutdown()
        {
            OnStop();
            base.OnShutdown();
        }

        /// <summary>
        /// The actual server thread - started by ServerService.OnStart, ended in ServerService.OnStop
        /// </summary>
        private void ServerThreadFunction()
        {
            try
            {
                ServerAccessor.Instance.Initialize();
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                ServerAccessor.Instance.Logger.LogError("Server initialization failed, ex: {0}", ex);
                LogStatusMessage(String.Format(Resources.StatusErrorDuringInitialization, ex.Message));
                LogStatusMessage(Resources.StatusForcingShutdown);
                _serverThread = null;
                try
                {
                    Exception loopEx = ex;
                    bool isKeyStorageException = false;
                    while (loopEx != null)
                    {
                        if (loopEx is VideoOS.Utilities.Database.KeyManagement.KeyStorageException)
                        {
                            isKeyStorageException = true;
                            break;
                        }

                        loopEx = loopEx.InnerException;
                    }

                    ServerAccessor.Instance.Close(isKeyStorageException);
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch
                {
                }

                if (_runAsWindow)
                {
                    _mainForm.Invoke(new MethodInvoker(_mainForm.Close));
                }
                else
                {
                    Stop();
                }
                Thread.Sleep(1000);
                return;
            }

            try
            {
                ChangeStatus(ServiceStatus.Running);

                // will stop when _serverThreadStopEvent is set
                _serverThreadStopEvent.WaitOne();

                ServerAccessor.Instance.Close(false);
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());
            }
            finally
            {
                ChangeStatus(ServiceStatus.Stopped);
            }
        }

        private void OnStatusMessage(object sender, StatusMessageEventArgs e)
        {
            LogStatusMessage(e.Timestamp.ToLocalTime(), e.Message);
        }

        private void LogStatusMessage(string message)
        {
            LogStatusMessage(System.DateTime.Now, message);
        }

        private void LogStatusMessage(DateTime timestamp, string message)
        {
            Trace.WriteLine("Status message: " + timestamp.ToString(CultureInfo.InvariantCulture) + " " + message);
            lock (State.SyncRoot)
            {
                State.StatusMessageState.AddMessage(timestamp, message);
            }
        }

        /// <summary>
        /// Adds an entry to the event log
        /// </summary>
        /// <param name="message">Message.</param>
        /// <param name="logType">Log type.</param>
        public static void AddEventLogEntry(string message, EventLogEntryType logType)
        {
            try
            {
                EventLog.WriteEntry(OemResources.Instance.Server.ServiceName, message, logType);
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch 
            {
            }
        }

        /// <summary>
        /// When the state changes not only do certain status attributes in State change, but
        /// the service status (running, starting...) itself changes. This latter
        /// change will also trigger events in ServiceController. This function makes sure
        /// all that is needed is handled.
        /// </summary>
        /// <param name="status">New status</param>
        private void ChangeStatus(ServiceStatus status)
        {
            lock (State.SyncRoot)
            {
                State.BasicServiceState.ServiceStatus = status;
            }
        }

        /// <summary>
        /// Handle relative path for logs
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        static void LogManager_ModifyLogParameter(object sender, LogManager.LogInitializeParameterEventArgs e)
        {
            // change the value of Filename to a valid path with the server directory
            if (e.LogType == "File")
            {
                if (e.Key == "Filename" || e.Key == "Archive")
                {
                    string value = (string)e.Value2;
                    value = value.Replace("~", "").Replace("/", "\\");
                    if (Path.IsPathRooted(value))
                    {
                        value = value.TrimStart('\\');
                    }
                    e.Value = Path.Combine(OemResources.Instance.Server.CommonApplicationDataFolder, value);
                }
            }
        }
    }
}
