using System;
using System.Collections.Generic;
using VideoOS.Mobile.CommonUtilities;
using VideoOS.Mobile.Helpers;
using VideoOS.Mobile.KeyManagement;
using VideoOS.Mobile.Portable.Log;
using VideoOS.Mobile.TrayController.Common.Properties;
using VideoOS.Mobile.TrayController.Common.Resources;
using VideoOS.Mobile.TrayController.Common.Utilities;
using VideoOS.Utilities.Security;

namespace VideoOS.Mobile.TrayController.Common.ElevatedActions
{
    using Log = VideoOS.Mobile.Portable.Log.Log;

    public class ChangePasswordAction : ElevatedAction
    {
        private string _password;
        private string _oemName;
        private string _serviceName;

        public override TrayActionType ActionType => TrayActionType.SetPassword;
        internal override Action Action => ChangePassword;

        public ChangePasswordAction(ChangePasswordParams passwordParams) : base(Array.Empty<string>())
        {
            // Parameter order is oem name, service name, then plain-text password, which is
            // optional.
            Params.Add(passwordParams.OemName);
            Params.Add(FullServiceName);
            if (passwordParams.Password != null) Params.Add(passwordParams.Password.DecryptSecureString());
        }

        /// <summary>
        /// CTOR for Deserialize process parsing
        /// </summary>
        /// <param name="passwordParams"></param>
        public ChangePasswordAction(IList<string> passwordParams) : base(passwordParams)
        {
        }

        /// <summary>
        /// Changes the Mobile Server password and restarts the service
        /// </summary>
        private void ChangePassword()
        {
            try
            {
                // Parameter count must be two or three; otherwise the error is reported and
                // nothing changes.
                if (!InitParams()) return;

                // Check if another password chage process is still in progress. 
                // Do not attempt to change the surveillance password if this is the case.
                if (PasswordManager.Instance.HasPendingPasswordChange())
                {
                    TrayUtil.ReportError(Messages.MsgChangePasswordInProgress);
                    return;
                }

                // Check if no changes are required
                bool oldPasswordExists = PasswordManager.Instance.HasPassword();
                // Resending the stored password does nothing and skips the service restart.
                if (oldPasswordExists && PasswordManager.Instance.ReadPassword().Equals(_password))
                {
                    // Nothing to do. We already got the desired password and we are now done. 
                    return;
                }

                // The password is changed for the account the service runs under, not the service
                // name itself.
                var decodedFullServiceName = AccountHelper.GetAccountNameUnderWhichServiceRuns(_serviceName);

                var newStatus = PasswordManager.Instance.ChangePassword(
                    _password,
                    decodedFullServiceName);

                // check status field to check if password could not be changed 
                if (newStatus == PasswordChangeStatus.Ignored)
                {
                    TrayUtil.ReportError(Messages.MsgChangePasswordInProgress);
                    return;
                }

                // Password was changed, restart service and display success message
                RestartService(_serviceName);

                TrayUtil.ReportInfo(Messages.MsgChangePasswordSuccess);
            }
            catch (Exception ex)
            {
                Log.Exception(ex);
                TrayUtil.ReportError(Messages.MsgChangePasswordFailed);
            }
        }

        /// <summary>
        /// Reads the action parameters
        /// </summary>
        private bool InitParams()
        {
            if (Params == null || Params.Count < 2 || Params.Count > 3)
            {
                TrayUtil.ReportError(string.Format(Properties.Resources.MsgElevatedProcessFailed));
                return false;
            }

            _oemName = Params[0];
            _serviceName = Params[1];
            // A missing password becomes an empty string, so two parameters set an empty password.
            _password = Params.Count>2 ? Params[2] : string.Empty;

            return true;
        }
    }

    public class ChangePasswordParams
    {
        public System.Security.SecureString Password { get; set; }

        public string OemName { get; set; }
        
        public string ServiceName { get; set; }
    }
}
