/*
 * Edits the user name and password kept in the offline configuration's AVHS system settings.
 * SetAvhsInfo copies the stored values into the two text boxes, ValidateAndUpdateAvhsInfo checks
 * the boxes and writes them back, and each user edit in either box raises DataChangedEvent. The
 * surpressUpdateEvent flag is held while SetAvhsInfo fills the boxes, so loading stored values is
 * not reported as a user change.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;

using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Administration.AddIn.Properties;
using VideoOS.Administration.Client;

using SystemSettings = VideoOS.Vms.Utilities.SystemSettings;

namespace VideoOS.Administration.AddIn
{
    public partial class UserControlAvhsDispatchServer : UserControl
    {
        /// <summary>
        /// True only while SetAvhsInfo is writing the boxes; OnDataChangedEvent raises nothing
        /// while it is set.
        /// </summary>
        bool surpressUpdateEvent = false;

        public event EventHandler DataChangedEvent;

        public UserControlAvhsDispatchServer()
        {
            InitializeComponent();
        }

        [Browsable(false)]
        public string UserName
        {
            get
            {
                // Trimmed, so a box holding "  admin " reads as "admin"; ValidateAndUpdateAvhsInfo
                // stores the untrimmed box text instead.
                return txtUserName.Text.Trim();
            }
        }

        [Browsable(false)]
        public string Password
        {
            get
            {
                return txtPassword.Text.Trim();
            }
        }

        public void SetAvhsInfo()
        {
            surpressUpdateEvent = true;
            VideoOS.Common.Integration.Configuration.SystemSettings settings = Administration.Client.StaticApp.App.ServerManager.OfflineConfigurationManager.SystemSettings;

            txtUserName.Text = settings[VideoOS.Vms.Utilities.SystemSettings.SettingList.AVHSUser].Value;

            // A null, empty or whitespace-only stored password is shown as an empty box.
            if (!string.IsNullOrWhiteSpace(settings[VideoOS.Vms.Utilities.SystemSettings.SettingList.AVHSPass].Value))
            {
                txtPassword.Text = settings[VideoOS.Vms.Utilities.SystemSettings.SettingList.AVHSPass].Value;
            }
            else
            {
                txtPassword.Text = string.Empty;
            }
            
            surpressUpdateEvent = false;
        }

        /// <summary>
        /// When allowEmptyValues is false and a box is blank or whitespace, shows an error, focuses
        /// the user name box first and then the password box, and returns false; otherwise writes
        /// both values into the shared settings object and returns true.
        /// </summary>
        public bool ValidateAndUpdateAvhsInfo(bool allowEmptyValues)
        {
            if(!allowEmptyValues && string.IsNullOrWhiteSpace(txtUserName.Text))
            {
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, AxisOneClickResources.MsgBoxEmptyDispatchUserName, this);
                txtUserName.Focus();
                return false;
            }


            if (!allowEmptyValues && string.IsNullOrWhiteSpace(txtPassword.Text))
            {
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, AxisOneClickResources.MsgBoxEmptyDispatchPassword, this);
                txtPassword.Focus();
                return false;
            }
            VideoOS.Common.Integration.Configuration.SystemSettings settings = Administration.Client.StaticApp.App.ServerManager.OfflineConfigurationManager.SystemSettings;

            settings[VideoOS.Vms.Utilities.SystemSettings.SettingList.AVHSUser].Value = txtUserName.Text;
            // A whitespace-only password is saved as an empty string, while the user name is
            // stored exactly as typed.
            if (!string.IsNullOrWhiteSpace(txtPassword.Text))
            {
                settings[VideoOS.Vms.Utilities.SystemSettings.SettingList.AVHSPass].Value = txtPassword.Text;
            }
            else
            {
                settings[VideoOS.Vms.Utilities.SystemSettings.SettingList.AVHSPass].Value = string.Empty;
            }
            return true;

        }

        /// <summary>
        /// Both TextChanged handlers route through here, so the suppression flag and the
        /// null-subscriber check apply to each box.
        /// </summary>
        void OnDataChangedEvent()
        {
            if (DataChangedEvent != null && !surpressUpdateEvent)
            {
                DataChangedEvent(this, new EventArgs());
            }
        }

        private void txtIUserName_TextChanged(object sender, EventArgs e)
        {
            OnDataChangedEvent();
        }

        private void txtPassword_TextChanged(object sender, EventArgs e)
        {
            OnDataChangedEvent();
        }
    }
}
