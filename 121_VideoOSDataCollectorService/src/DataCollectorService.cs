using System;
using System.Configuration.Install;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.ServiceProcess;
using System.Text.RegularExpressions;
using System.Threading;
using VideoOS.DataCollector.Service.Properties;
using VideoOS.Diagnostics.Logging;
using VideoOS.Utilities.Service;
using VideoOS.Vms.Utilities.Oem;

namespace VideoOS.DataCollector.Service
{
    /// <summary>
    /// These values are kept only in the ServiceStatus property, and ChangeStatus never reports
    /// them to Windows.
    /// </summary>
    [Serializable]
    public enum ServiceStatus
    {
#pragma warning disable 1591
        Indeterminate = 0,
        ContinuePending = 1,
        Paused = 2,
        PausePending = 3,
        Running = 4,
        StartPending = 5,
        Stopped = 6,
        StopPending = 7
#pragma warning restore 1591
    }

    public partial class DataCollectorService : System.ServiceProcess.ServiceBase
    {
        /// <summary>
        /// Set from command-line arguments in Main before any start. When true,
        /// SetServiceRecoveryOptions leaves the installed service untouched.
        /// </summary>
        private static bool runAsWindow;
		private DataCollectorEngine _dataCollectorEngine;
        private Thread _dataCollectorServiceThread;
        /// <summary>
        /// Signalled by OnStop to end the service thread. It is reset on start and after stop so
        /// the thread can be started again.
        /// </summary>
        private ManualResetEvent _dataCollectorServiceThreadStopEvent = new ManualResetEvent(false);
        private MainForm _mainForm;

        /// <summary>
        /// Standard service status enumeration
        /// </summary>
        public ServiceStatus ServiceStatus { get; set; }

		/// <summary>
        /// Constructor, note that we dont need much in here do we the service should be easier to kill if we have to
        /// </summary>
        public DataCollectorService()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Main entry point for application object
        /// </summary>
        /// <param name="args">argument sent to service or main from command line</param>
        [STAThread]
        static void Main(string[] args)
        {
            // AboveNormal is the default, and a -p: argument below can override it.
            Process.GetCurrentProcess().PriorityClass = ProcessPriorityClass.AboveNormal;
            bool waitForYesBeforeStartup = false;
            if (args.Length > 0)
            {
                foreach (var s in args)
                {
                    // Each argument is tested in order: window switch, then priority, then -Y. An
                    // argument that matches an earlier test never sets a later flag.
                    if (string.Compare(s, "-window", StringComparison.OrdinalIgnoreCase) == 0 ||
                        string.Compare(s, "-x", StringComparison.OrdinalIgnoreCase) == 0)
                        runAsWindow = true;
                    else
                    {
                        // Only the five listed names match, so Enum.Parse gets a known name. Any
                        // exception from setting the class is swallowed and the earlier class
                        // stays.
                        Match preferedPriorityClassMatch = Regex.Match(s, @"-p:(?<priority>RealTime|High|AboveNormal|Normal|BelowNormal)", RegexOptions.IgnoreCase);
                        if (preferedPriorityClassMatch.Success)
                        {
                            try
                            {
                                Process.GetCurrentProcess().PriorityClass =
                                    (ProcessPriorityClass)Enum.Parse(typeof(ProcessPriorityClass), preferedPriorityClassMatch.Groups["priority"].Value, true);
                            }
                            catch
                            {
                            }
                        }
                        else
                        {
                            // This is a substring match, so any argument containing -Y in any case
                            // turns on the startup prompt. The prompt only appears in window mode.
                            if (s.IndexOf("-Y", StringComparison.OrdinalIgnoreCase) != -1)
                                waitForYesBeforeStartup = true;
                        }
                    }
                }
            }

            try
            {
                // Removes every top-level folder whose name starts with "dump" under the common
                // data folder, with all its contents. A failure on one folder skips only that
                // folder, while an IOException from listing, including a missing base folder,
                // skips the whole cleanup.
                string[] dumpFolders = Directory.GetDirectories(OemResources.Instance.DataCollector.CommonApplicationDataFolder, "dump*", SearchOption.TopDirectoryOnly);
                foreach (var folder in dumpFolders)
                {
                    try
                    {
                        Directory.Delete(folder, true);
                    }
                    catch (IOException)
                    {
                    }
                    catch (UnauthorizedAccessException)
                    {
                    }
                }
            }
            catch (IOException)
            { 
            }

            var dataCollector = new DataCollectorService();
            // Registered before either start path, so log file paths set up after this point go
            // through the handler.
            VideoOS.Diagnostics.Logging.LogManager.ModifyLogParameter +=
                new LogManager.InitializeLogParameterEventHandler(LogManager_ModifyLogParameter);
            if (runAsWindow)
            {
                if (waitForYesBeforeStartup)
                {
                    // Cancelling the prompt exits Main without starting anything.
                    if (!(System.Windows.Forms.DialogResult.OK == System.Windows.Forms.MessageBox.Show(Resources.StartupOptionsText,
                                                                                    Resources.StartupOptionsCaption,
                                                                                    System.Windows.Forms.MessageBoxButtons.OKCancel,
                                                                                    System.Windows.Forms.MessageBoxIcon.Question,
                                                                                    System.Windows.Forms.MessageBoxDefaultButton.Button1,
                                                                                    0)))
                        return;
                }

                dataCollector._mainForm = new MainForm(dataCollector);
                // Blocks until the form closes, and the process then ends with Main.
                dataCollector._mainForm.ShowDialog();
            }
            else
            {
                Run(new ServiceBase[] { dataCollector });
            }
        }

        /// <summary>
        /// Call this method to start the service from a window.
        /// </summary>
        public void StartFromWindow()
        {
            // Passes null arguments because OnStart does not read them.
            OnStart(null);
        }

        /// <summary>
        /// Call this method to stop the service from a window.
        /// </summary>
        public void StopFromWindow()
        {
            OnStop();
        }

        /// <summary>
        /// Called by windows when starting the service.
        /// </summary>
        /// <param name="args"></param>
        protected override void OnStart(string[] args)
        {
            // Recovery is enabled before the thread starts so that a crash during startup also
            // falls under the restart actions. This does nothing in window mode.
            try
            {
                // Make sure service restarts automatically in case of software crash.
                SetServiceRecoveryOptions(true);

                // Set service status to start pending and proceed
                ChangeStatus(ServiceStatus.StartPending);

                // Start the service thread
                _dataCollectorServiceThreadStopEvent.Reset();
                // The engine runs on its own thread so OnStart can return while the engine is
                // still starting.
                _dataCollectorServiceThread = new Thread(DataCollectorServiceThreadFunction);
                _dataCollectorServiceThread.Name = "DataCollectorServiceThread";
                _dataCollectorServiceThread.Start();
            }
            catch (Exception ex)
            {
                // Rethrown after marking Stopped so the caller sees the start as failed.
                ChangeStatus(ServiceStatus.Stopped);
                string errorMsg = string.Format(CultureInfo.InvariantCulture, Resources.StatusTerminateFatal, ex.Message);
                LogStatusMessage(errorMsg);
                throw;
            }
        }
        
        /// <summary>
        /// Called by windows when stopping the service, from the graphical service interface or net stop.
        /// Should this method return before the service has been stopped, it can be problemmatic, why this method is syncronized
        /// </summary>
        protected override void OnStop()
        {
            // This method does not return until the service thread has ended or the process has
            // been killed.
            LogStatusMessage(Resources.StatusShutdownNotice);
            // Set service status to stop pending
            ChangeStatus(ServiceStatus.StopPending);
            
            try
            {
                // Stop the service thread
                Thread wt = _dataCollectorServiceThread;
                if (wt != null && wt.IsAlive)
                {
                    _dataCollectorServiceThreadStopEvent.Set();
                    // Need to wait for service to stop, to correctly shutdown all modules
                    
                    // NOTE: 
                    // It is very important that the program does not terminate before this thread has stopped
                    // walking over shared memory within the process.
                    // We wait with thread-join up to 5 minutes trying to be very sure that the main data collector
                    // thread stops cleanly.
                    // The next code waits up to roughly 5 minutes, then terminate itself
                    
                    const int maxTimeToWaitPercent = 5; // 5% of the total timeout time is enough to wait for gracefull shutdown
                    // With 5, the clamp to 1..60 leaves 5 minutes, which gives maxLoops = 5 * 6 =
                    // 30.
                    int maxTimeToWait = EnsureValueBetween(maxTimeToWaitPercent, 1, 60); // never wait more than till minute left (only reason for 1 as lower level is to fulfill ProjectInstaller install timeout)
                    int maxLoops = maxTimeToWait * (60 / 10); // Divide into 10 second loops
                    int timeoutAskingWindowsForMoreTime = 12500; // 12.5 seconds - it needs to be a bit shorter than 15 seconds to give windows time to inform a stop request after this service has stopped in AfterCurrentThreadStop.
                    int currentLoopCount = 0;
                    bool threadStopped = false;
                    while (!threadStopped)
                    {
                        // 12500 * 0.8 = 10000 ms, which is inside the 1000..25000 clamp, so each
                        // join waits 10 s, shorter than the 12.5 s extension. The worst case is 31
                        // joins of 10 s, about 310 s, before the kill.
                        int joinTimeout = EnsureValueBetween((int)(timeoutAskingWindowsForMoreTime*0.8), 1000, 25000);
                        threadStopped = wt.Join(joinTimeout);
                        if (!threadStopped)
                        {
                            // wait a little more time....
                            if (currentLoopCount < maxLoops)
                            {
                                currentLoopCount++;
                                try
                                {
                                    // An extension is requested only after a join has timed out,
                                    // at most maxLoops times.
                                    RequestAdditionalTime(timeoutAskingWindowsForMoreTime);
                                }
                                catch (InvalidOperationException)
                                {
                                    // Sometimes windows forces the termination of the service BEFORE this code reach this point. Fatal error, accept it and continue shutting down
                                }
                                LogStatusMessage(Resources.StatusShutdownWaiting);
                            }
                            else
                            {
                                // All three failure actions are set to None before the kill,
                                // replacing the restart actions set in OnStart.
                                LogStatusMessage(Resources.StatusShutdownKill);
                                // At this point we have waited as long as windows would let us, but still this main thread has not terminated
                                // The next best thing, it to make sure Windows restarts this service in an attempt to heal the destroyed data.
                                // If is is a work load problem, then hopefully this work has time to complete upon next startup.
                                SetServiceRecoveryOptions(false);
                                Process.GetCurrentProcess().Kill();
                            }
                        }
                    }
                    LogStatusMessage(Resources.StatusDataCollectorStopped);
                }
                // Reset and cleared so a later OnStart or StartFromWindow begins with an
                // unsignalled event and a new thread.
                _dataCollectorServiceThreadStopEvent.Reset();
                _dataCollectorServiceThread = null;
                // Loggers are closed only after the thread has stopped, so its final log lines can
                // still be written.
                LogManager.CloseAllLoggers();
            }
            finally
            {
                // Reached even if stopping throws, so the status never stays at StopPending.
                ChangeStatus(ServiceStatus.Stopped);
            }
        }
        
        /// <summary>
        /// Called by windows when the OS is shutting down
        /// </summary>
        protected override void OnShutdown()
        {
            // A system shutdown runs the same wait-and-kill sequence as a normal stop.
            OnStop();
            base.OnShutdown();
        }

        /// <summary>
        /// Clean up any resources used by the service
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
                _dataCollectorServiceThreadStopEvent.Dispose();
		        // The engine exists only if the service thread got as far as creating it.
		        if (_dataCollectorEngine != null)
                    _dataCollectorEngine.Dispose();
            }
            base.Dispose( disposing );
        }

		/// <summary>
        /// Implements the thread function for the service thread, call start on the dataCollector from here
        /// </summary>
        private void DataCollectorServiceThreadFunction()
        {
            try
            {
                LogStatusMessage("Service starting...");

                // add some logging at service startup
                var logger = DataCollectorEngine.Logger;
                logger.LogInfo("Service starting");
                logger.LogInfo(" Version                     : {0}", Version.Number);
                logger.LogInfo(" Number of processors        : {0}", Environment.ProcessorCount);
                logger.LogInfo(" Server GC enabled           : {0}", System.Runtime.GCSettings.IsServerGC);
                logger.LogInfo(" Platform                    : {0}-bit", IntPtr.Size*8);
                logger.LogInfo("");
                logger.LogInfo("Configuration");
                logger.LogInfo(" Config refresh interval     : {0} secs", Config.ConfigurationRefreshTimeInSec);
                logger.LogInfo(" Max batch size              : {0}", Config.BatchSize);
                logger.LogInfo(" Max queue lifetime          : {0} secs", Config.BatchSenderTimeInSeconds);

                try
                {
                    // Running is set only after Start returns, and Stop runs only after the stop
                    // event is signalled. The finally block marks Stopped even if Start or Stop
                    // throws.
                    _dataCollectorEngine = new DataCollectorEngine();

                    _dataCollectorEngine.Start();

                    ChangeStatus(ServiceStatus.Running);

                    _dataCollectorServiceThreadStopEvent.WaitOne();

                    ChangeStatus(ServiceStatus.StopPending);

                    _dataCollectorEngine.Stop();
                }
                finally
                {
                    ChangeStatus(ServiceStatus.Stopped);
                }
            }
            catch (Exception ex)
            {
                DataCollectorEngine.Logger.LogError("DataCollectorThreadFunction error, ex: {0}", ex);
                // Rethrowing on this dedicated thread ends the process, which lets the
                // restart-on-failure actions set in OnStart apply.
                throw;
            }
        }

        /// <summary>
        /// Used to update the service status with a pending status among other things.
        /// </summary>
        /// <param name="status"></param>
        private void ChangeStatus(ServiceStatus status)
        {
            this.ServiceStatus = status;
        }

        private static int EnsureValueBetween(int value, int min, int max)
        {
            // Clamps value into min..max, so (10000, 1000, 25000) gives 10000 and (30000, 1000,
            // 25000) gives 25000. If min exceeds max, max is returned.
            int val = Math.Min(Math.Max(min, value), max);
            return val;
        }

        /// <summary>
        /// Hook for status messages; status messages are currently not written anywhere.
        /// </summary>
        /// <param name="message">the status message</param>
        private static void LogStatusMessage(string message)
        {
            LogStatusMessage(DateTime.Now, message);
        }

        /// <summary>
        /// Hook for status messages; status messages are currently not written anywhere.
        /// </summary>
        /// <param name="message">the status message</param>
        /// <param name="timestamp">Timestamp to be used instead of the DateTime.Now</param>
        private static void LogStatusMessage(DateTime timestamp, string message)
        {
            // don't log status messages to the event log to avoid clutter
        }

        /// <summary>
        /// Callback method for the Logger to provice logger information
        /// </summary>
        /// <param name="sender">sender information</param>
        /// <param name="e">Event arguments, it needs to adjust parameter to be usefull in these cases</param>
        static void LogManager_ModifyLogParameter(object sender, LogManager.LogInitializeParameterEventArgs e)
        {
            // Only the Filename and Archive values of file logs are rewritten, and other keys and
            // log types pass through untouched.
            if (e.LogType == "File")
            {
                // Move paths into common appdata folder if not fully qualified
                if (e.Key == "Filename" || e.Key == "Archive")
                {
                    string path = (string)e.Value2;
                    // For example, "~/logs/dc.log" becomes "\logs\dc.log", which is rooted, so the
                    // leading backslash is trimmed to "logs\dc.log" and the result is combined
                    // with the common data folder. A path with a drive letter has no leading
                    // backslash to trim, and Path.Combine returns it unchanged.
                    path = path.Replace("~", "").Replace("/", @"\");
                    if (Path.IsPathRooted(path))
                        path = path.TrimStart('\\');

                    e.Value = Path.Combine(OemResources.Instance.DataCollector.CommonApplicationDataFolder, path);
                }
            }
        }

        /// <summary>
        /// Helper method that updates the recovery options of the installed service
        /// </summary>
        private static void SetServiceRecoveryOptions(bool enableRecovery)
        {
            // In window mode the installed service's configuration is never changed.
            if (!runAsWindow)
            {
                // update service install to enable recovery and restart on failures
                using (ServiceInstallerEx serviceInstaller = new ServiceInstallerEx())
                {
                    serviceInstaller.ServiceName = OemResources.Instance.DataCollector.ServiceName;

                    // Setup this service's description.
                    serviceInstaller.Description = Resources.ServiceDescription;

                    // Setup this service's recovery options, this is alittle wrong, because we should have
                    // the recovery options should be enabled during the service code and therefor every code 
                    // we have, which is wrong because then we will restart the service everytime manually shutting it down.
                    // We should only do the restart in case of fatal service errors like the unhandled exceptions.
                    serviceInstaller.FailCountResetTime = 600; // 10 minutes
                    // With recovery on, the first two failures restart after 60 s and later ones
                    // get no action. With recovery off, all three actions are None.
                    if (enableRecovery)
                    {
                        serviceInstaller.FailureActions.Add(new FailureAction(RecoverAction.Restart, 60 * 1000));
                        serviceInstaller.FailureActions.Add(new FailureAction(RecoverAction.Restart, 60 * 1000));
                        serviceInstaller.FailureActions.Add(new FailureAction(RecoverAction.None, 60 * 1000));
                    }
                    else
                    { // if it should not be recovered we let the windows handle the failure
                        serviceInstaller.FailureActions.Add(new FailureAction(RecoverAction.None, 60 * 1000));
                        serviceInstaller.FailureActions.Add(new FailureAction(RecoverAction.None, 60 * 1000));
                        serviceInstaller.FailureActions.Add(new FailureAction(RecoverAction.None, 60 * 1000));
                    }

                    serviceInstaller.UpdateServiceConfig();
                }
            }
        }
    }
}
