/*
 * Implements the management server's custom action pair around an update. BeforeUpdateAction stops
 * the service matching ExecutableName, then the filtered IIS pools, then signals the tray
 * controller event. AfterUpdateAction reverses this: it launches the tray controller, starts the
 * pools and restarts the service according to its saved status. Five minutes are allowed per pool,
 * and in debug mode each method first shows a blocking message box with the elevation flag.
 */
using System;
using Microsoft.Deployment.WindowsInstaller;
using Microsoft.Web.Administration;

namespace Calbevia.Patch.Bootstrapper.ManagedApplication.Services.Processing
{
    public class ManagementServerInstallerCustomAction : ICustomAction
    {
        private const string ExecutableName = "VideoOS.Server.Service.exe";

        private const string TrayControllerMutexName = @"Global\VideoOS.Server.Service.TrayController";
        private const string TrayControllerExecutableName = "VideoOS.Server.Service.TrayController.exe";

        public void BeforeUpdateAction(Session session)
        {
            if (ApplicationService.IsInDebugMode)
            {
                System.Windows.Forms.MessageBox.Show($"[{nameof(ManagementServerInstallerCustomAction)}:{nameof(BeforeUpdateAction)}]: Elevated={ApplicationService.IsElevated}");
            }

            CustomActionHelper.StopWindowsService(session, ExecutableName);
            CustomActionHelper.ChangeIISAppPoolsState(session, ObjectState.Stopped, TimeSpan.FromMinutes(5));
            CustomActionHelper.StopTrayController(session, TrayControllerExecutableName, TrayControllerMutexName);
        }

        public void AfterUpdateAction(Session session)
        {
            if (ApplicationService.IsInDebugMode)
            {
                System.Windows.Forms.MessageBox.Show($"[{nameof(ManagementServerInstallerCustomAction)}:{nameof(AfterUpdateAction)}]: Elevated={ApplicationService.IsElevated}");
            }

            // An empty INSTALLLOCATION makes StartTrayController throw ArgumentNullException,
            // which ends the action before the pools and service are started.
            string installLocation = session["INSTALLLOCATION"];

            CustomActionHelper.StartTrayController(session, TrayControllerExecutableName, installLocation);
            CustomActionHelper.ChangeIISAppPoolsState(session, ObjectState.Started, TimeSpan.FromMinutes(5));
            CustomActionHelper.StartWindowsService(session, ExecutableName);
        }
    }
}
