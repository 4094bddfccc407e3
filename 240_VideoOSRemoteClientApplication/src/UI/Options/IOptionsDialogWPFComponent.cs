using System.Windows.Controls;

namespace VideoOS.RemoteClient.Application.UI.Options
{
    /// <summary>
    /// Implemented by all feature specific options pages that
    /// shall be displayed in the options dialog.
    /// </summary>
    public interface IOptionsDialogWPFComponent
    {
        /// <summary>
        /// Control if the option is enabled or not.
        /// </summary>
        bool OptionsEnabled { get; }
        
        /// <summary>
        /// Gets the options icon to be displayed in the options dialog
        /// </summary>
        Image OptionsIcon { get; }

        /// <summary>
        /// Gets the title of the options to be displayed in the options dialog
        /// </summary>
        string OptionsTitle { get; }
        
        /// <summary>
        /// Gets the description of the options to be displayed in the optinos dialog
        /// </summary>
        string OptionsDescription { get; }

        /// <summary>
        /// Gets the options user control to be displayed in the options dialog
        /// </summary>
        /// <returns></returns>
        UserControl GetOptionsUserControl();

        /// <summary>
        /// Called when OK is pressed in the options dialog
        /// </summary>
        /// <returns>True if the changes was save ok, false otherwise</returns>
        bool SaveOptionsChanges();

        /// <summary>
        /// Called when closing the options user control, allows feature specific options user control
        /// to do additional cleanup.
        /// </summary>
        void CloseOptionsUserControl();

        /// <summary>
        /// Called when users clicks the context help (help) button in the Options dialog to allow extra work (e.g logging) to be performed
        /// the feature.
        /// Returns true if the help button is to handle opening the help file, false if the options dialog shall be responsible for showing
        /// the help
        /// </summary>
        /// <returns></returns>
        bool ShowHelp();

        /// <summary>
        /// Present any error message the feature may have due to last option save operation.
        /// </summary>
        /// <param name="lastOptionsSaveError">The last options save error, string.empty if no error.</param>
        /// <returns>Is Error</returns>
        bool ManageOptionsSaveError(out string lastOptionsSaveError);
    }
}
