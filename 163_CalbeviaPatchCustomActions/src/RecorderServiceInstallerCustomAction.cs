/*
 * Stops and restarts the recording side around an update. The ISFAILOVER property, compared with
 * true ignoring case, chooses between the recorder service and the failover service. The recorder
 * tray controller is handled in both modes, and the failover tray controller is added only in
 * failover mode, started from its own install folder. The service is started before the tray
 * controllers.
 */
using Microsoft.Deployment.WindowsInstaller;
using System;
using System.ServiceProcess;

namespace Calbevia.Patch.CustomActions
{
    /// <summary>
    ///     VideoOS Recording Server (extends CustomActionBase)
    /// </summary>
    public class RecorderServiceInstallerCustomAction : CustomActionBase
    {
        #region Private members

        private const string RecorderExecutableName = "VideoOS.Recorder.Service.exe";
        private const string FailoverExecutableName = "VideoOS.Failover.Service.exe";
        private const string RecorderTrayControllerMutexName = @"Global\VideoOS.Recorder.Service.TrayController";
        private const string FailoverTrayControllerMutexName = @"Global\VideoOS.Failover.Service.TrayController";
        private const string RecorderTrayControllerExecutableName = "VideoOS.Recorder.Service.TrayController.exe";
        private const string FailoverTrayControllerExecutableName = "VideoOS.Failover.Service.TrayController.exe";

        #endregion

        public override void BeforeUpdateAction(Session session)
        {
            //Call Base
            base.BeforeUpdateAction(session);

            // Any value other than true in some casing, including an empty property, selects the
            // recorder service.
            bool isFailover = string.Equals(session["ISFAILOVER"], "true", StringComparison.OrdinalIgnoreCase);

            string targetExecutable = isFailover ? FailoverExecutableName : RecorderExecutableName;
            CustomActionHelper.StopWindowsService(session, targetExecutable);
            // Runs in both modes, so on a failover machine the recorder tray is signalled as well.
            CustomActionHelper.StopTrayController(session, RecorderTrayControllerExecutableName, RecorderTrayControllerMutexName);

            if (isFailover)
            {
                CustomActionHelper.StopTrayController(session, FailoverTrayControllerExecutableName, FailoverTrayControllerMutexName);
            }
        }

        public override void AfterUpdateAction(Session session)
        {
            //Call Base
            base.AfterUpdateAction(session);

            bool isFailover = string.Equals(session["ISFAILOVER"], "true", StringComparison.OrdinalIgnoreCase);

            string targetExecutable = isFailover ? FailoverExecutableName : RecorderExecutableName;

            var installLocation = session["INSTALLLOCATION"];
            CustomActionHelper.StartWindowsService(session, targetExecutable);
            // The recorder tray path comes from INSTALLLOCATION in both modes, and
            // StartTrayController throws if it is empty.
            CustomActionHelper.StartTrayController(session, RecorderTrayControllerExecutableName, installLocation);

            if (isFailover)
                {
                    var installLocationFailover = session["INSTALLLOCATION_FAILOVER"];
                    CustomActionHelper.StartTrayController(session, FailoverTrayControllerExecutableName, installLocationFailover);
                }
            }
        }
}
