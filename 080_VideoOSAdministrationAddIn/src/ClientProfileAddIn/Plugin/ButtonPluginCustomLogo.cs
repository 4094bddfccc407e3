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
    public class ButtonPluginCustomLogo : IClientProfileButtonPlugin, IDisposable
    {
        /// <summary>
        /// Holds the dialog from the latest Execute so that GetValue can read the chosen image
        /// after the dialog closes. It is null before the first Execute and after Dispose.
        /// </summary>
        private DialogCustomLogo customLogo;
        /// <summary>
        /// This is the text that should be shown on the button if the value is "emtpy/null" 
        /// </summary>
        /// <returns>
        /// Text to be shown in button
        /// </returns>
        public string DisplayTextForEmptyValue()
        {
            return Properties.ClientProfileResources.CellCustomLogoEmpty;
        }

        /// <summary>
        /// This is the text that should be shown on the button if the value is something
        /// </summary>
        /// <returns>
        /// Text to be shown in button
        /// </returns>
        public string DisplayTextForNoneEmptyValue()
        {
            return Properties.ClientProfileResources.CellCustomLogoNotEmpty;
        }

        /// <summary>
        /// Show what you want the Plugin to show when the user presses the setting button
        /// </summary>
        /// <param name="settingValue">Current setting value</param>
        /// <returns>DialogResult to indicate OK or Cancel</returns>
        public DialogResult Execute(string settingValue)
        {
            // A new dialog is built on every button press, so each edit starts from the current
            // setting value and not from an earlier dialog's state.
            customLogo = new DialogCustomLogo();
            customLogo.SetLogo(settingValue);
            return customLogo.ShowDialog();
        }

        /// <summary>
        /// Return the new value to the settings.
        /// This method is only invoked when returned DialogResult value was DialogResult.OK
        /// </summary>
        /// <returns>The new value to the setting</returns>
        public string GetValue()
        {
            // With no dialog, either before Execute or after Dispose, an empty string is returned
            // instead of throwing.
            if(customLogo == null)
            { return string.Empty; }
            return customLogo.ChosenImage;
        }

        /// <summary>
        /// Return the report displayValue based on the current setting.
        /// In the report, the same setting is only allows input in value box.
        /// </summary>
        /// <param name="settingValue">current setting value</param>
        /// <returns>the displayValue which will be displayed at the ClientProfileSettingsReport.</returns>
        public string GetReportDisplayValue(string settingValue)
        {
            // The report shows the stored value unchanged.
            return settingValue;
        }

        #region IDisposable memeber
        /// <summary>
        /// Disposing method to cleanup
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
        ~ButtonPluginCustomLogo()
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
            // Only the explicit Dispose path releases the dialog. From the finalizer (disposing
            // false) the form is a managed object and must not be touched.
            if (disposing && customLogo != null)
            {
                customLogo.Dispose();
                customLogo = null;
            }
        }
        #endregion IDisposable member
    }
}
