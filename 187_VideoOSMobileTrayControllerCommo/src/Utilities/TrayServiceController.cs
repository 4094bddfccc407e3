using System;
using System.ServiceProcess;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using VideoOS.Mobile.Portable.Log;
using static VideoOS.Mobile.TrayIconComm.TrayComm;
using VideoOS.Mobile.TrayController.Common.Resources;

namespace VideoOS.Mobile.TrayController.Common.Utilities
{
    using Log = VideoOS.Mobile.Portable.Log.Log;

    /// <summary>
    /// Wraps one Windows service for the tray tool. Initialize must be called before the start,
    /// stop and restart methods do anything; until then they return silently.
    /// </summary>
    public class TrayServiceController
    {
        #region Singleton implementation

        public static TrayServiceController Instance = new TrayServiceController();

        private TrayServiceController()
        {
        }

        #endregion

        #region Private methods

        private ServiceController _mSvc;
        private string _shortServiceName;
        private string _serviceExeFileName;

        /// <summary>
        /// Looks up processes by the executable name given to Initialize, so that name must be
        /// given without its extension. A failure to list or kill a process is only logged, never
        /// reported to the user.
        /// </summary>
        private void KillServerProcessIfExists()
        {
            try
            {
                Process[] processes = Process.GetProcessesByName(_serviceExeFileName);
                foreach (var p in processes)
                    p.Kill();
            }
            catch (Exception e)
            {
                Log.Exception(e);
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Initialization of TrayServiceController class
        /// </summary>
        /// <param name="service">ServiceController for service</param>
        /// <param name="shortServiceName">Service name - free string</param>
        /// <param name="serviceExeFileName">Executable file name for service</param>
        public void Initialize(ServiceController service, string shortServiceName, string serviceExeFileName)
        {
            _mSvc = service;
            _shortServiceName = shortServiceName;
            _serviceExeFileName = serviceExeFileName;
        }
        
        /// <summary>
        /// Start service method
        /// </summary>
        public void StartService()
        {
            // With no controller set, the call is a no-op rather than an error.
            if (_mSvc == null)
                return;
            try
            {
                // Start service
                _mSvc.Start();
                // Wait until start finish, or until the service falls back to stopped
                _mSvc.Refresh();
                while (_mSvc.Status != ServiceControllerStatus.Running && _mSvc.Status != ServiceControllerStatus.Stopped)
                {
                    Thread.Sleep(250);
                    _mSvc.Refresh();
                }
                if (_mSvc.Status == ServiceControllerStatus.Stopped)
                    TrayUtil.ReportError(string.Format(Messages.MsgErrorFindingService, _shortServiceName));
            }
            catch (Exception e)
            {
                // The exception text is appended straight after the formatted message, with no
                // separator between them.
                TrayUtil.ReportError(string.Format(Messages.MsgErrorFindingService, _shortServiceName) + e.Message);
            }
        }

        /// <summary>
        /// Stop service method
        /// </summary>
        public void StopService()
        {
            if (_mSvc == null)
                return;
            try
            {
                // A service that cannot stop, for example one already stopped, is left alone and
                // no message is shown.
                if (_mSvc.CanStop)
                {
                    // First stop service
                    _mSvc.Stop();
                    // Wait until stoping finish
                    _mSvc.WaitForStatus(ServiceControllerStatus.Stopped);
                    // Finaly we need to check that service is realy stoped - do not forget that some installation may shut down the service, but does not close the process
                    // End of process is thus required too.
                    KillServerProcessIfExists();
                }
            }
            catch
            {
                // Any exception, including a timeout while waiting for Stopped, is reported with
                // the same generic message and no detail.
                TrayUtil.ReportError(string.Format(Messages.MsgErrorFindingService, _shortServiceName));
            }
        }

        /// <summary>
        /// Stop and start service
        /// </summary>
        public void RestartService()
        {
            if (_mSvc == null)
                return;
            try
            {
                StopService();
                // Gives the process time to exit after the kill before Start is called.
                // StopService and StartService report their own errors, so this catch sees only
                // failures outside them.
                Thread.Sleep(1000);
                // Start service
                StartService();
            }
            catch
            {
                TrayUtil.ReportError(string.Format(Messages.MsgErrorFindingService, _shortServiceName));
            }
        }

        #endregion
    }

}
