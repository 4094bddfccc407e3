using System;
using System.Diagnostics;
using System.ServiceProcess;
using System.Windows.Forms;
using VideoOS.Common.Integration;
using VideoOS.Diagnostics.Logging;
using VideoOS.Utilities.Service;

namespace VideoOS.Failover.Service
{
    /// <summary>
    /// The failover recording server's Windows service. "-window" or "-x" shows <see cref="MainForm"/> and
    /// runs the failover module in this process; else the service control manager runs it (ServiceBase.Run).
    /// </summary>
    public class FailoverService : ServiceBase
    {
        /// <summary>
        /// Whether the failover server keeps the media of the recorders it takes over in its own media
        /// database (nothing in the tree turns it off).
        /// </summary>
        internal static bool _useMediaDatabase = true;

        private static bool _runAsWindow;

        private MainForm _mainForm;

        public FailoverService()
        {
            CanShutdown = true;
            ServiceName = OemResources.Instance.FailoverServer.ServiceName;
        }

        [STAThread]
        static void Main(string[] args)
        {
            foreach (string arg in args)
            {
                if (arg.IndexOf("-window", StringComparison.OrdinalIgnoreCase) != -1 || arg.IndexOf("-x", StringComparison.OrdinalIgnoreCase) != -1)
                {
                    _runAsWindow = true;
                }
            }

            var service = new FailoverService();
            if (_runAsWindow)
            {
                service._mainForm = new MainForm(service);
                Application.Run(service._mainForm);
            }
            else
            {
                ServiceBase.Run(service);
            }
        }

        /// <summary>
        /// Starts the failover module when the service runs as a window; a failure is shown and ends the process.
        /// </summary>
        public void StartFromWindow()
        {
            try
            {
                OnStart(null);
            }
            catch (Exception ex) when (!(ex is OutOfMemoryException))
            {
                MessageBox.Show(ex.Message);
                Process.GetCurrentProcess().Kill();
            }
        }

        /// <summary>
        /// Called by MainForm when the window is closed.
        /// </summary>
        public void StopFromWindow()
        {
            OnStop();
        }

        protected override void OnStart(string[] args)
        {
            SetServiceRecoveryOptions(true);
            FailoverModule.Logger = LogManager.GetLogger("FailoverService");
            FailoverConfig.Instance.LoadXml();
            FailoverModule.Instance.Shutdown += FailoverModule_Shutdown;
            FailoverModule.Instance.Start();
        }

        /// <summary>
        /// The module ends the service (this failover server was removed from the system, an invalid device
        /// pack): the window closes, else the service stops.
        /// </summary>
        private void FailoverModule_Shutdown(object sender, EventArgs e)
        {
            if (_mainForm != null)
            {
                _mainForm.CloseSafe();
            }
            else
            {
                Stop();
            }
        }

        protected override void OnStop()
        {
            FailoverModule.Instance.Stop();
        }

        protected override void OnShutdown()
        {
            OnStop();
            base.OnShutdown();
        }

        /// <summary>
        /// Has the service control manager restart the service after a failure, or not; nothing to do when
        /// it runs as a window.
        /// </summary>
        internal static void SetServiceRecoveryOptions(bool enableRecovery)
        {
            if (_runAsWindow)
            {
                return;
            }

            using (var installer = new ServiceInstallerEx { ServiceName = OemResources.Instance.FailoverServer.ServiceName, FailCountResetTime = 600 })
            {
                RecoverAction action = enableRecovery ? RecoverAction.Restart : RecoverAction.None;
                installer.FailureActions.Add(new FailureAction(action, 60000));
                installer.FailureActions.Add(new FailureAction(action, 60000));
                installer.FailureActions.Add(new FailureAction(RecoverAction.None, 60000));
                installer.UpdateServiceConfig();
            }
        }
    }
}
