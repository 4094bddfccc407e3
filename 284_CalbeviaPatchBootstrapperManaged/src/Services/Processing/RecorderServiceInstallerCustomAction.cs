/*
 * Implements the recording server's custom action pair around an update, covering either the
 * recorder or the failover service from one class. Both methods read the ISFAILOVER session
 * property to choose the service executable, the tray controller executable and the event name.
 * BeforeUpdateAction stops the chosen service, stops the filtered IIS pools and signals the tray
 * controller. AfterUpdateAction launches the tray controller from INSTALLLOCATION, starts those
 * pools, and restarts the service if its saved status allows.
 */
using System;
using Microsoft.Deployment.WindowsInstaller;
using Microsoft.Web.Administration;

namespace Calbevia.Patch.Bootstrapper.ManagedApplication.Services.Processing
{
    public class RecorderServiceInstallerCustomAction : ICustomAction
    {
        private const string RecorderExecutableName = "VideoOS.Recorder.Service.exe";
        private const string FailoverExecutableName = "VideoOS.Failover.Service.exe";

        private const string RecorderTrayControllerMutexName = @"Global\VideoOS.Recorder.Service.TrayController";
        private const string FailoverTrayControllerMutexName = @"Global\VideoOS.Failover.Service.TrayController";
        private const string RecorderTrayControllerExecutableName = "VideoOS.Recorder.Service.TrayController.exe";
        private const string FailoverTrayControllerExecutableName = "VideoOS.Failover.Service.TrayController.exe";

        public void BeforeUpdateAction(Session session)
        {
            if(ApplicationService.IsInDebugMode)
            {
                System.Windows.Forms.MessageBox.Show($"[{nameof(RecorderServiceInstallerCustomAction)}:{nameof(BeforeUpdateAction)}]: Elevated={ApplicationService.IsElevated}");
            }

            // Only a case-insensitive "true" selects the failover names; a missing, empty or any
            // other value falls back to the recorder names.
            bool isFailoverServer = string.Equals(session["ISFAILOVER"], "true", StringComparison.OrdinalIgnoreCase);
            // recorder name:
            string serviceExecutableName = isFailoverServer ? FailoverExecutableName : RecorderExecutableName;
            string trayControllerExecutableName = isFailoverServer ? FailoverTrayControllerExecutableName : RecorderTrayControllerExecutableName;
            string globalMutexName = isFailoverServer ? FailoverTrayControllerMutexName : RecorderTrayControllerMutexName;
            // The service is stopped before the pools and the tray controller, and
            // AfterUpdateAction reverses this order.
            CustomActionHelper.StopWindowsService(session, serviceExecutableName);
            CustomActionHelper.ChangeIISAppPoolsState(session, ObjectState.Stopped, TimeSpan.FromMinutes(5));
            CustomActionHelper.StopTrayController(session, trayControllerExecutableName, globalMutexName);
        }

        public void AfterUpdateAction(Session session)
        {
            if(ApplicationService.IsInDebugMode)
            {
                System.Windows.Forms.MessageBox.Show($"[{nameof(RecorderServiceInstallerCustomAction)}:{nameof(AfterUpdateAction)}]: Elevated={ApplicationService.IsElevated}");
            }

            bool isFailoverServer = string.Equals(session["ISFAILOVER"], "true", StringComparison.OrdinalIgnoreCase);
            // recorder name:
            string serviceExecutableName = isFailoverServer ? FailoverExecutableName : RecorderExecutableName;
            string trayControllerExecutableName = isFailoverServer ? FailoverTrayControllerExecutableName : RecorderTrayControllerExecutableName;
            string globalMutexName = isFailoverServer ? FailoverTrayControllerMutexName : RecorderTrayControllerMutexName;

            // An empty INSTALLLOCATION makes StartTrayController throw, so the pools and service
            // below would not be started.
            string installLocation = session["INSTALLLOCATION"];
            CustomActionHelper.StartTrayController(session, trayControllerExecutableName, installLocation);
            CustomActionHelper.ChangeIISAppPoolsState(session, ObjectState.Started, TimeSpan.FromMinutes(5));
            CustomActionHelper.StartWindowsService(session, serviceExecutableName);
        }
    }
}
