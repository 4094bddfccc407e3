using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.UI.Common.WPF.Utils.Converters;
using VideoOS.UI.Common.WPF.Utils.FormIntegration;

namespace VideoOS.RemoteClient.Application.UI.Options
{
    /// <summary>
    /// Wrapper class used to host the Windows Forms based Options components.
    /// </summary>
    internal class OptionDialogComponentWrapper : IOptionsDialogWPFComponent
    {
        // Component
        private IOptionsDialogComponent _optionsDialogComponent;
        /// <summary>
        /// Kept so the close step can detach the child and dispose the host.
        /// </summary>
        System.Windows.Forms.Integration.WindowsFormsHost _winFormsHost;
        private UserControl _userControl;

        // Constructors
        public OptionDialogComponentWrapper(IOptionsDialogComponent optionsDialogComponent)
        {
            _optionsDialogComponent = optionsDialogComponent;

            // Create the WPF container for the WinForms user control
            _userControl = new UserControl();

            // Create the container for the Win form based control 
            _winFormsHost = new System.Windows.Forms.Integration.WindowsFormsHost();
            _winFormsHost.Margin = new Thickness(0);
            _winFormsHost.FontSize = WindowsFormsHostConstants.FontSize;
            _winFormsHost.FontFamily = new FontFamily(WindowsFormsHostConstants.FontFamily);

            // User control for Windows forms
            System.Windows.Forms.UserControl optionsDialogUserControl = _optionsDialogComponent.GetOptionsUserControl();
            // Themed before it is hosted, so it is already styled when first shown.
            Application.ControllerManager.ThemeController.ThemeWinFormControl(optionsDialogUserControl);

            _winFormsHost.Child = optionsDialogUserControl;

            _userControl.Content = _winFormsHost;
        }

        // IOptionsDialogWPFComponent Members
        public Image OptionsIcon
        {
            // Builds a new WPF Image on every read from the form component's icon.
            get { return new Image { Source = BitmapConverter.ConvertImageToImageSource(_optionsDialogComponent.OptionsIcon) }; }
        }

        public bool OptionsEnabled
        {
            get { return _optionsDialogComponent.OptionsEnabled; }
        }

        public string OptionsTitle
        {
            get { return _optionsDialogComponent.OptionsTitle; }
        }

        public string OptionsDescription
        {
            get { return _optionsDialogComponent.OptionsDescription; }
        }

        #region IOptionsDialogWPFComponent Members
        public UserControl GetOptionsUserControl()
        {
            return _userControl;
        }

        /// <summary>
        /// Gets the options dialog component.
        /// </summary>
        /// <returns></returns>
        internal IOptionsDialogComponent GetOptionsDialogComponent()
        {
            return _optionsDialogComponent;
        }

        /// <summary>
        /// Performs the task of saving changes to options.
        /// </summary>
        /// <returns></returns>
        bool IOptionsDialogWPFComponent.SaveOptionsChanges()
        {
            return _optionsDialogComponent.SaveOptionsChanges();
        }

        /// <summary>
        /// Closes the component.
        /// </summary>
        void IOptionsDialogWPFComponent.CloseOptionsUserControl()
        {
            // close Windows Forms component
            _optionsDialogComponent.CloseOptionsUserControl();

            // clean WPF objects
            _winFormsHost.Child = null;
            // After this the wrapper cannot be shown again, because the host is gone and the user
            // control has no content.
            _winFormsHost.Dispose();
            _winFormsHost = null;
            _userControl.Content = null;
        }

        /// <summary>
        /// Shows the help.
        /// </summary>
        /// <returns></returns>
        bool IOptionsDialogWPFComponent.ShowHelp()
        {
            return _optionsDialogComponent.ShowHelp();
        }

        /// <summary>
        /// Manages the options save error.
        /// </summary>
        /// <param name="lastOptionsSaveError">The last options save error.</param>
        /// <returns></returns>
        bool IOptionsDialogWPFComponent.ManageOptionsSaveError(out string lastOptionsSaveError)
        {
            return _optionsDialogComponent.ManageOptionsSaveError(out lastOptionsSaveError);
        }
        #endregion
    }
}
