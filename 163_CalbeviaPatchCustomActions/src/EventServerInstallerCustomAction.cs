/*
 * Wraps an update of the event server. Before it, the code saves a registry value and stops the
 * service, the matching IIS pools and the tray controller. After it, the code writes the saved
 * value back and restarts them in reverse order. The saved value travels in a session property
 * named after the registry value, not in the instance field. AfterUpdateAction therefore depends
 * on BeforeUpdateAction having run in the same session.
 */
using Microsoft.Deployment.WindowsInstaller;
using Microsoft.Web.Administration;
using System;
using Microsoft.Win32;

namespace Calbevia.Patch.CustomActions
{
    /// <summary>
    /// VideoOS Event Server (extends CustomActionBase)
    /// </summary>
    public class EventServerInstallerCustomAction : CustomActionBase
    {
        #region Private members

        private const string ExecutableName = "VideoOS.Event.Server.exe";
        private const string TrayControllerMutexName = @"Global\VideoOS.Event.Server.TrayController";
        private const string TrayControllerExecutableName = "VideoOS.Event.Server.TrayController.exe";
        private const string BaseSystemKeyValue = "BaseSystem";
        private const string InstallRegistryLocation = @"SOFTWARE\Calbevia\MeltaLio Event Server";
        string _baseSystemValueBackup;

        #endregion


        public override void BeforeUpdateAction(Session session)
        {
            //Call Base
            base.BeforeUpdateAction(session);

            // Runs first, so a missing value throws before anything is stopped.
            _baseSystemValueBackup = BackupEventServerBaseSystemRegistryValue();
            session[BaseSystemKeyValue] = _baseSystemValueBackup;

            //Stop Event Server windows service 
            CustomActionHelper.StopWindowsService(session, ExecutableName);
            CustomActionHelper.ChangeIISAppPoolsState(session, ObjectState.Stopped, TimeSpan.FromMinutes(5));
            CustomActionHelper.StopTrayController(session, TrayControllerExecutableName, TrayControllerMutexName);

        }

        public override void AfterUpdateAction(Session session)
        {
            //Call Base
            base.AfterUpdateAction(session);

            var installLocation = session["INSTALLDIR"];

            // Read back from the session rather than from _baseSystemValueBackup. Whatever text
            // the session holds is written to the registry unchanged.
            var baseSystemValueBackup = session[BaseSystemKeyValue];
            RestoreEventServerBaseSystemRegistryValue(baseSystemValueBackup);

            CustomActionHelper.StartTrayController(session, TrayControllerExecutableName, installLocation);
            CustomActionHelper.ChangeIISAppPoolsState(session, ObjectState.Started, TimeSpan.FromMinutes(5));
            CustomActionHelper.StartWindowsService(session, ExecutableName);
        }

        private string BackupEventServerBaseSystemRegistryValue()
        {
            // Uses the 32-bit registry view, so on 64-bit Windows the key is read from the
            // WOW6432Node branch, whatever the bitness of the process.
            using (var hklm = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32))
            using (var installationPathRegistry = hklm.OpenSubKey(InstallRegistryLocation))
            {
                var baseSystemRegistryValue = installationPathRegistry.GetValue(BaseSystemKeyValue);

                if (baseSystemRegistryValue != null)
                {
                    return baseSystemRegistryValue.ToString();
                }

                // A missing value throws instead of returning null, which aborts
                // BeforeUpdateAction.
                throw new ArgumentNullException(nameof(BackupEventServerBaseSystemRegistryValue), "BaseSystem registry value is null");
            }
        }

        private void RestoreEventServerBaseSystemRegistryValue(string registryValue)
        {
            using (var hklm = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32))
            using (var installationPathRegistry = hklm.OpenSubKey(InstallRegistryLocation, true))
            {
                // The key is opened writable, and SetValue with a string stores it as REG_SZ.
                installationPathRegistry.SetValue(BaseSystemKeyValue, registryValue);
            }
        }
    }
}
