using System;
using System.Windows.Forms;

using VideoOS.Common.SharedComponent.ClientProfile;

namespace VideoOS.Administration.AddIn.ClientProfileAddIn.Plugin
{
    /// <summary>
    /// Plugin implementation for IClientProfileButtonPlugin.
    /// This plugin will be used when the setting grid needs to create button for user to change the value.
    /// This plugin will be invoked when use press the button.
    /// </summary>
    public class ButtonPluginEditLargeMessage : IClientProfileButtonPlugin, IDisposable
    {
        /// <summary>
        /// Holds the dialog from the latest Execute so that GetValue can read the edited message.
        /// It is null before Execute and after Dispose.
        /// </summary>
        private DialogEditMessage dialogMessage;

        /// <summary>
        /// This is the text that should be shown on the button if the value is "emtpy/null" 
        /// </summary>
        /// <returns>Text to be shown in button</returns>
        public string DisplayTextForEmptyValue()
        {
            // Both button texts are empty, so the button shows no text whether or not a message is
            // set.
            return string.Empty;
        }

        /// <summary>
        /// This is the text that should be shown on the button if the value is something
        /// </summary>
        /// <returns>Text to be shown in button</returns>
        public string DisplayTextForNoneEmptyValue()
        {
            return string.Empty;
        }

        /// <summary>
        /// Show what you want the Plugin to show when the user press the setting button
        /// </summary>
        /// <param name="settingValue">current setting value</param>
        /// <returns>DialogResult to indicate OK or Cancel</returns>
        public DialogResult Execute(string settingValue)
        {
            dialogMessage = new DialogEditMessage();
            // 1000 is the same limit as maxChars in ValidationPluginEditLargeMessage. Change both
            // together, or the dialog and the grid validation will disagree.
            dialogMessage.MaximumNumberOfCharacters = 1000;
            dialogMessage.Message = settingValue;
            return dialogMessage.ShowDialog();
        }

        /// <summary>
        /// return the new value to the setting
        /// This method only work when the return DialogResult value is DialogResult.OK
        /// </summary>
        /// <returns>the new value to the setting</returns>
        public string GetValue()
        {
            // With no dialog shown yet, or after Dispose, an empty string is returned.
            if (dialogMessage == null)
            { return string.Empty; }
            return dialogMessage.Message;
        }

        /// <summary>
        /// Return the report displayValue based on the current setting.
        /// In the report, the same setting is only allows input in value box.
        /// </summary>
        /// <param name="settingValue">current setting value</param>
        /// <returns>the displayValue which will be displayed at the ClientProfileSettingsReport.</returns>
        public string GetReportDisplayValue(string settingValue)
        {
            // The report shows the stored message unchanged.
            return settingValue;
        }
        #region IDisposable memeber
        /// <summary>
        /// Disposing method to cleanup.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// This destructor will run only if the Dispose method
        /// does not get called - it gives your base class the
        /// opportunity to finalize.
        /// </summary>
        ~ButtonPluginEditLargeMessage()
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
            if (disposing && dialogMessage != null)
            {
                dialogMessage.Dispose();
                dialogMessage = null;
            }
        }
        #endregion IDisposable member
    }
}
