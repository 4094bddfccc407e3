/*
 * Tray menu item that collects a new password in a modal dialog and applies it through an elevated
 * process. After the user confirms, the service is first asked whether a change is allowed. A
 * password backup in progress stops the change; otherwise ChangePasswordAction runs with the OEM
 * data folder name, the service name and the new password. The dialog is disposed after every
 * attempt, whether it succeeds, is cancelled or throws.
 */
using System;
using System.Collections.Generic;
using System.ServiceProcess;
using System.Windows.Forms;
using VideoOS.Mobile.Portable.Log;
using VideoOS.Mobile.TrayController.Common.ElevatedActions;
using VideoOS.Mobile.TrayController.Common.Interfaces;
using VideoOS.Mobile.TrayController.Common.Password;
using VideoOS.Mobile.TrayController.Common.Utilities;
using static VideoOS.Mobile.TrayIconComm.TrayComm;
using VideoOS.Mobile.UI.Mobile.Controls.Password;
using VideoOS.Mobile.UI.Mobile.Resources;

namespace VideoOS.Mobile.TrayController.Common.MenuItemDefinitions
{
    using Log = VideoOS.Mobile.Portable.Log.Log;

    public class ChangePasswordMenuItem : IMenuItem
    {
        private readonly IResourceProvider _iResourceProvider;
        private BaseTrayDialogForm _dialog;

        public ChangePasswordMenuItem(IResourceProvider resourceProvider)
        {
            _iResourceProvider = resourceProvider;
        }

        public string Name => Common.Properties.Resources.ChangePasswordMenuTitle;

        public bool BeginGroup { get; set; }

        public EventHandler OnItemClick => ChangePasswordMenuItemClick;
        private void ChangePasswordMenuItemClick(object sender, EventArgs e)
        {
            // If a dialog is already open, it is brought to the front instead of opening a second
            // one.
            if (_dialog != null && !_dialog.IsDisposed)
            {
                _dialog.Activate();
                return;
            }

            try
            {
                var changePasswordControl = new KeyManagementPasswordViewModel
                {
                    MessageDialogText = Common.Properties.Resources.ChangePasswordMenuTitle,
                    PageInfoText = Resources.Strings.ChangePasswordInfo,
                    PasswordLabelText = Resources.Strings.NewPassword,
                    ConfirmPasswordLabelText = Resources.Strings.ConfirmNewPassword
                };               
                _dialog = new BaseTrayDialogForm(Common.Properties.Resources.ChangePasswordMenuTitle, _iResourceProvider, new PasswordMainControl(changePasswordControl));

                if (_dialog.ShowDialog() == DialogResult.OK)
                {
                    var client = new ServiceProxyMobile();
                    var result = client.IsChangePasswordAllowed();

                    // Only this return code blocks the change; any other result lets it go ahead.
                    if (result == CommonReturnCode.PasswordBackupInProgress)
                    {
                        TrayUtil.ReportError(Resources.Messages.MsgTemporaryUnavailable);
                        return;
                    }

                    // When the user chose not to use a password, null is sent instead of the
                    // password text.
                    var passwordAction = new ChangePasswordAction(new ChangePasswordParams
                    {
                        OemName = _iResourceProvider.ProgramDataOemName,
                        ServiceName = _iResourceProvider.ShortServiceName,
                        Password = changePasswordControl.DoNotUsePassword ? null : changePasswordControl.Password,
                    });
                    passwordAction.ExecuteElevatedProcess();
                }
            }
            catch (Exception ex)
            {
                // Any failure, including one from the service query or the elevated action, shows
                // a generic internal error and is logged.
                TrayUtil.ReportError(Resources.Messages.MsgInternalError);
                Log.Exception(ex);
            }
            finally
            {
                // Clearing the field lets the next click build a fresh dialog.
                if (_dialog != null && !_dialog.IsDisposed)
                {
                    _dialog.Dispose();
                    _dialog = null;
                }
            }
        }

        public bool IsDefault => false;
        public bool RequiresServerConnection => true;
        /// <summary>
        /// Returns a new list on every read; the item is enabled only while the service is running.
        /// </summary>
        public List<ServiceControllerStatus> EnabledStatuses => new List<ServiceControllerStatus>
        {
            ServiceControllerStatus.Running
        };
        public string TaTag => "ChangePasswordMenuItem";
    }
}
