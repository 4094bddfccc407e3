/*
 * Handles the CAD layer form's file browsing and SRID text entry, writing the results into the
 * shared AddCadLayerData, which is also the control's DataContext.
 */
using System.Windows;
using System.Windows.Controls;
using VideoOS.RemoteClient.Application;
using VideoOS.RemoteClient.Plugin.GisMap.Utils;
using VideoOS.RemoteClient.Plugin.GisMap.Windows.GisMapSetup;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Utils;

namespace VideoOS.RemoteClient.Plugin.GisMap.Windows.AddLayer.LayerTypes
{
    public partial class AddCadLayerUserControl : UserControl
    {
        private AddCadLayerData _data;

        public AddCadLayerUserControl(AddCadLayerData data)
        {
            InitializeComponent();
            Application.Application.ControllerManager.ThemeController.AddWpfControl(this);
            _data = data;
            DataContext = data;
        }
        
        private void Browse_OnClick(object sender, RoutedEventArgs e)
        {
            _fileValidationErrorStackPanel.Visibility = Visibility.Collapsed;

            // A cancelled browse (NoResult) leaves the form and the data unchanged.
            CadBrowseResult result = FileBrowser.BrowseForCad();

            if (result != CadBrowseResult.NoResult)
            {
                if (result.ValidationMessage == ValidationMessageType.NoError)
                {
                    _data.FileName = result.FileName;
                    _data.HasProjectionInfo = result.HasProjectionInfo;
                    // Clearing the SRID text raises the text-changed handler, which resets
                    // SRIDCode and clears the input error. The SRID grid is shown only when the
                    // file lacks projection info.
                    _sridTextBox.Text = string.Empty;
                    _sridGrid.Visibility = _data.HasProjectionInfo ? Visibility.Collapsed: Visibility.Visible;
                    // Focusing the file box and moving the caret to the end shows the tail of a
                    // long path, and then focus returns to the control.
                    _fileTextBox.Focus();
                    _fileTextBox.CaretIndex = _fileTextBox.Text.Length;
                    _fileTextBox.ScrollToEnd();
                    Focus();
                }
                else
                {
                    // After a rejected file the data is cleared and the SRID entry is hidden. The
                    // error panel is shown only if the message text is not blank.
                    _data.FileName = string.Empty;
                    _data.HasProjectionInfo = true;
                    _fileValidationErrorTextBlock.Text = FileBrowser.GetErrorMessage(result.ValidationMessage);
                    _fileValidationErrorStackPanel.Visibility = string.IsNullOrWhiteSpace(_fileValidationErrorTextBlock.Text)  
                        ? Visibility.Collapsed : Visibility.Visible;
                    _sridGrid.Visibility = Visibility.Collapsed;
                }
            }
        }

        private void SRIDTextBox_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            // Accepts only a non-negative integer that ProjectionHelper.IsValid approves. For
            // example, "abc" or "-5" fail, which shows the error and sets SRIDCodeInputError,
            // while empty or blank text fails silently with no error.
            if (int.TryParse(_sridTextBox.Text.Trim(), out var srid) && srid >= 0 && ProjectionHelper.IsValid(srid))
            {
                _data.SRIDCode = srid;
                _sridValidationErrorStackPanel.Visibility = Visibility.Collapsed;
                _data.SRIDCodeInputError = false;
            }
            else
            {
                _data.SRIDCode = int.MinValue;
                _sridValidationErrorStackPanel.Visibility = string.IsNullOrWhiteSpace(_sridTextBox.Text) ? Visibility.Collapsed 
                    : Visibility.Visible;
                _data.SRIDCodeInputError = !string.IsNullOrWhiteSpace(_sridTextBox.Text.Trim());
            }
        }
    }
}
