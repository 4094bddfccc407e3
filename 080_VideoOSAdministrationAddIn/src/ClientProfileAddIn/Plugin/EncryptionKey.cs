using VideoOS.Common.SharedComponent.ClientProfile;
using System;
using System.Windows.Forms;

namespace VideoOS.Administration.AddIn.ClientProfileAddIn.Plugin
{
    /// <summary>
    /// Plugin implementation for IClientProfileButtonPlugin.
    /// This plugin gets used when the setting is a key, used for encrypting smart client settings
    /// </summary>
    public class EncryptionKey : IClientProfileButtonPlugin, IDisposable
    {
        /// <summary>
        /// Holds the dialog from the latest Execute so that GetValue can read the key after it
        /// closes. It is null before Execute and after Dispose.
        /// </summary>
        private DialogKey _keyDialog;

        /// <summary>
        /// Show a dialog when user presses the buttonin the settings table , Dialog can be configured to show password or not (default = not)
        /// </summary>
        /// <param name="settingValue">Current setting value</param>
        /// <returns>DialogResult to indicate OK or Cancel</returns>
        public DialogResult Execute(string settingValue)
        {
            _keyDialog = new DialogKey();
            // DialogKey.Key turns a null or empty value into an empty text box.
            _keyDialog.Key = settingValue;
            return _keyDialog.ShowDialog();
        }

        /// <summary>
        /// Returns the new key, if user presses Cancel the new key will not be used
        /// </summary>
        /// <returns>New key</returns>
        public string GetValue()
        {
            // With no dialog shown yet, or after Dispose, an empty string is returned.
            if (_keyDialog == null)
                return string.Empty;
            return _keyDialog.Key;
        }

        /// <summary>
        /// Return the report displayValue based on the current key
        /// In the report, the same setting is only allows input in value box.
        /// </summary>
        /// <param name="settingValue">current setting value</param>
        /// <returns>the displayValue which will be displayed at the ClientProfileSettingsReport.</returns>
        public string GetReportDisplayValue(string settingValue)
        {
            // The report only shows whether a key is set, never the key itself.
            return string.IsNullOrEmpty(settingValue) ? string.Empty : "********";
        }

        /// <summary>
        /// This is the text that should be shown on the button if the value is "emtpy/null" 
        /// </summary>
        /// <returns>Text to be shown in button</returns>
        public string DisplayTextForEmptyValue()
        {
            // Both button texts use the same resource, so the label is the same whether or not a
            // key is set.
            return Properties.ClientProfileResources.CellSetKey;
        }

        /// <summary>
        /// This is the text that should be shown on the button if the value is something
        /// </summary>
        /// <returns>Text to be shown in button</returns>
        public string DisplayTextForNoneEmptyValue()
        {
            return Properties.ClientProfileResources.CellSetKey;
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
        ~EncryptionKey()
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
            if (disposing && _keyDialog != null)
            {
                _keyDialog.Dispose();
                _keyDialog = null;
            }
        }
    }
}
