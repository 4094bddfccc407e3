/*
 * Shows a warning dialog whose layout and message follow the model's WarningReason: a
 * low-disk-space case with an OK button and an ignore checkbox, or an invalid-path case with
 * continue/quit buttons. The model is bound as DataContext. The control listens for the model's
 * property changes, fills the model's Text from localized resources, and detaches when the window
 * closes. WarningReason must be set after construction, because only changes raised once the
 * handler is attached update the panels.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.UI.AppDataWarning.resources;

namespace VideoOS.RemoteClient.Application.UI.AppDataWarning
{
    public partial class AppDataWarningControl
    {
        private AppDataWarningModel _model;
        public AppDataWarningControl(AppDataWarningModel model)
        {
            InitializeComponent();
            Application.ControllerManager.ThemeController.AddWpfControl(this, false);
            _model = model;
            _model.PropertyChanged += Model_PropertyChanged;
            DataContext = _model;
        }

        // Update the control if needed
        private void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Writing _model.Text below raises PropertyChanged again and re-enters this handler;
            // the name check turns that nested call into a no-op. For Unknown, all three panels
            // collapse and Text keeps its previous value.
            if (e.PropertyName == "WarningReason")
            {
                IgnoreWarningCheckBox.Visibility = _model.WarningReason == AppDataWarningModel.WarningReasons.LowDiskSpace ? Visibility.Visible : Visibility.Collapsed;
                OkStackPanel.Visibility = _model.WarningReason == AppDataWarningModel.WarningReasons.LowDiskSpace ? Visibility.Visible : Visibility.Collapsed;
                ContinueQuitStackPanel.Visibility = _model.WarningReason == AppDataWarningModel.WarningReasons.InvalidPath ? Visibility.Visible : Visibility.Collapsed;

                switch (_model.WarningReason)
                {
                    case AppDataWarningModel.WarningReasons.LowDiskSpace:
                        // The low-disk message takes only the path as its argument, while the
                        // invalid-path message also takes the product name from the OEM resources.
                        _model.Text = string.Format(System.Globalization.CultureInfo.CurrentCulture,
                            Strings.LowDiskSpaceWasDetected, new object[] { _model.FilePath });
                        break;
                    case AppDataWarningModel.WarningReasons.InvalidPath:
                        _model.Text = string.Format(CultureInfo.CurrentCulture, 
                            Strings.InvalidPathWasDetected,
                            OemResourceController.Instance.ProductNameString, _model.FilePath);
                        break;
                }
            }
        }

        /// <summary>
        /// Setting DialogResult closes the dialog when it was shown with ShowDialog.
        /// </summary>
        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void ContinueButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        // Don't forget to unsubscribe the event
        private void Window_Closed(object sender, EventArgs e)
        {
            _model.PropertyChanged -= Model_PropertyChanged;
        }
    }
}
