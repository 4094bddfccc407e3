using VideoOS.Common.SharedComponent.ClientProfile;
using VideoOS.UI.Common.WPF.VideoText;
using System.Windows.Forms;

namespace VideoOS.Administration.AddIn.ClientProfileAddIn.Plugin
{
    /// <summary>
    /// Plugin implementation for IClientProfileButtonPlugin.
    /// This plugin will be used when the setting grid needs to create  button for user to change the value.
    /// This plugin will be invoked when use press the button.
    /// </summary>
    public class ButtonPluginManageAVIText : IClientProfileButtonPlugin
    {
        /// <summary>
        /// A WPF window, not a Windows Forms dialog, so this plugin implements no IDisposable,
        /// unlike the other button plugins.
        /// </summary>
        private VideoTextWindow dialogVideoText;

        /// <summary>
        /// Kept after the window closes because GetValue reads the result from the view model, not
        /// from the window.
        /// </summary>
        private VideoTextWindowViewModel dialogVideoTextViewModel;

        /// <summary>
        /// This is the text that should be shown on the button if the value is "emtpy/null" 
        /// </summary>
        /// <returns>Text to be shown in button</returns>
        public string DisplayTextForEmptyValue()
        {
            return VideoOS.Administration.AddIn.Properties.ClientProfileResources.CellManageAVITextEmpty;
        }

        /// <summary>
        /// This is the text that should be shown on the button if the value is something
        /// </summary>
        /// <returns>Text to be shown in button</returns>
        public string DisplayTextForNoneEmptyValue()
        {
            return VideoOS.Administration.AddIn.Properties.ClientProfileResources.CellManageAVITextNotEmpty;
        }

        /// <summary>
        /// Show what you want the Plugin to show when the user press the setting button
        /// </summary>
        /// <param name="settingValue">current setting value</param>
        /// <returns>DialogResult to indicate OK or Cancel</returns>
        public DialogResult Execute(string settingValue)
        {
           // The current setting value is handed over as serialized slides. The window works on it
           // through its DataContext.
           dialogVideoTextViewModel = new VideoTextWindowViewModel() {SerializedSlides = settingValue};
           dialogVideoText = new VideoTextWindow()
           {
               DataContext = dialogVideoTextViewModel
           };

           // WPF ShowDialog returns bool?. Only true maps to DialogResult.OK, and both false and
           // null map to Cancel.
           bool? result =  dialogVideoText.ShowDialog();
           if (result != null && result == true)
           {
               return DialogResult.OK;
           }
           return DialogResult.Cancel;
        }

        /// <summary>
        /// return the new value to the setting
        /// This method only work when the return DialogResult value is DialogResult.OK
        /// </summary>
        /// <returns>the new value to the setting</returns>
        public string GetValue()
        {
            // With no view model yet, that is before any Execute, an empty string is returned.
            if (dialogVideoTextViewModel == null)
            { return string.Empty; }
            return dialogVideoTextViewModel.SerializedSlides;
        }

        
        /// <summary>
        /// Return the report displayValue based on the current setting.
        /// In the report, the same setting is only allows input in value box.
        /// </summary>
        /// <param name="settingValue">current setting value</param>
        /// <returns>the displayValue which will be displayed at the ClientProfileSettingsReport.</returns>
        public string GetReportDisplayValue(string settingValue)
        {
            // Unlike the other button plugins, the report text is built from the serialized
            // slides, not shown as stored.
            return ReportGenerator.BuildReportText(settingValue);
        }
    }

}
