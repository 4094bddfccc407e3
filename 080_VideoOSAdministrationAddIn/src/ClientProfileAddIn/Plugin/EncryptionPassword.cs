using System;
using System.Windows.Forms;

using VideoOS.Common.SharedComponent.ClientProfile;

namespace VideoOS.Administration.AddIn.ClientProfileAddIn.Plugin
{
    /// <summary>
    /// Plugin implementation for IClientProfileButtonPlugin.
    /// This plugin will be used when the setting is a password, used for encrypting smart client settings
    /// When user presses the button, a dialog will popup asking for the password
    /// </summary>
    public class EncryptionPassword : IClientProfileButtonPlugin, IDisposable
    {
        /// <summary>
        /// Holds the dialog from the latest Execute so that GetValue can read the password after it
        /// closes. It is null before Execute and after Dispose.
        /// </summary>
        private DialogPassword passwordDialog;

        /// <summary>
        /// This is the text that should be shown on the button if the value is "emtpy/null" 
        /// </summary>
        /// <returns>Text to be shown in button</returns>
        public string DisplayTextForEmptyValue()
        {
            // Both button texts use the same resource, so the label is the same whether or not a
            // password is set.
            return Properties.ClientProfileResources.CellSetPassword;
        }

        /// <summary>
        /// This is the text that should be shown on the button if the value is something
        /// </summary>
        /// <returns>Text to be shown in button</returns>
        public string DisplayTextForNoneEmptyValue()
        {
            return Properties.ClientProfileResources.CellSetPassword;
        }

        /// <summary>
        /// Show a dialog when user presses the buttonin the settings table
        /// </summary>
        /// <param name="settingValue">current setting value</param>
        /// <returns>DialogResult to indicate OK or Cancel</returns>
        public DialogResult Execute(string settingValue)
        {
            passwordDialog = new DialogPassword();
            // The current password is preloaded into the dialog.
            passwordDialog.Password = settingValue;
            return passwordDialog.ShowDialog();
        }

        /// <summary>
        /// Returns the new password, if user presses Cancel the new password will not be used
        /// This method only work when the return DialogResult value is DialogResult.OK
        /// </summary>
        /// <returns>the new password</returns>
        public string GetValue()
        {
            // With no dialog shown yet, or after Dispose, an empty string is returned.
            if (passwordDialog == null)
                return string.Empty;
            return passwordDialog.Password;
        }

        /// <summary>
        /// Return the report displayValue based on the current password
        /// In the report, the same setting is only allows input in value box.
        /// </summary>
        /// <param name="settingValue">current setting value</param>
        /// <returns>the displayValue which will be displayed at the ClientProfileSettingsReport.</returns>
        public string GetReportDisplayValue(string settingValue)
        {
            // The report gets a masked value when a password is set.
            return string.IsNullOrEmpty(settingValue) ? string.Empty : "********";
        }

        /// <summary>
        /// Disposing method to cleanup
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Destructor - if the Dispose method does not get called - it gives your base class the opportunity to finalize.
        /// </summary>
        ~EncryptionPassword()
        {
            // Finalizer calls Dispose(false);
            Dispose(false);
        }

        /// <summary>
        /// Dispose pattern
        /// </summary>
        /// <param name="disposing">Dispose indicator</param>
        protected virtual void Dispose(bool disposing)
        {
            // Only the explicit Dispose path releases the dialog. The finalizer path (disposing
            // false) leaves managed objects alone.
            if (disposing && passwordDialog != null)
            {
                passwordDialog.Dispose();
                passwordDialog = null;
            }
        }
    }

}
