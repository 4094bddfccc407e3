/*
 * Lets the user browse for a shape file and, when the file has no projection, type an SRID,
 * pushing each result into the AddShapeFileMapLayerData that also serves as DataContext. A browse
 * either fills the file name and projection flag or shows the validation message and resets the
 * data. Each edit of the SRID box is validated and sets SRIDCode and the input-error flag, so the
 * data object recomputes readiness.
 */
using System.Windows;
using VideoOS.RemoteClient.Application;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Utils;
using VideoOS.RemoteClient.Plugin.GisMap.Utils;
using VideoOS.RemoteClient.Plugin.GisMap.Windows.GisMapSetup;

namespace VideoOS.RemoteClient.Plugin.GisMap.Windows.AddLayer.LayerTypes
{
    public partial class AddShapeFileMapLayerUserControl
    {
        private AddShapeFileMapLayerData _shapeFileMapLayerData;

        public AddShapeFileMapLayerUserControl(AddShapeFileMapLayerData data)
        {
            InitializeComponent();
            Application.Application.ControllerManager.ThemeController.AddWpfControl(this, false);
            _shapeFileMapLayerData = data;
            DataContext = (AddLayerDataBase)data;
        }

        private void Browse_OnClick(object sender, RoutedEventArgs e)
        {
            // Any earlier file error is hidden before a new browse; a NoResult browse leaves all
            // other state as it was.
            _fileValidationErrorStackPanel.Visibility = Visibility.Collapsed;

            var browseResult = FileBrowser.BrowseForShapeFile();
            if (browseResult != ShapeFileBrowseResult.NoResult)
            {
                if (browseResult.ValidationMessage == ValidationMessageType.NoError)
                {
                    _shapeFileMapLayerData.FileName = browseResult.FileName;
                    _shapeFileMapLayerData.HasProjectionInfo = browseResult.HasProjectionInfo;
    
                    // Clearing a box that held text raises TextChanged, which resets SRIDCode to
                    // int.MinValue and clears the input error.
                    _sridTextBox.Text = string.Empty;

                    _sridGrid.Visibility = _shapeFileMapLayerData.HasProjectionInfo ? Visibility.Collapsed : Visibility.Visible;

                    // Puts the caret at the end so the tail of a long path is visible, then gives
                    // focus back to the control itself.
                    _fileTextBox.Focus();
                    _fileTextBox.CaretIndex = _fileTextBox.Text.Length;
                    _fileTextBox.ScrollToEnd();
                    Focus();
                }
                else
                {
                    _fileValidationErrorTextBlock.Text = FileBrowser.GetErrorMessage(browseResult.ValidationMessage);
                    _fileValidationErrorStackPanel.Visibility = string.IsNullOrWhiteSpace(_fileValidationErrorTextBlock.Text) ? Visibility.Collapsed : Visibility.Visible;

                    _sridGrid.Visibility = Visibility.Collapsed;

                    // Resetting all three keeps IsDataReady false until a valid file is picked.
                    _shapeFileMapLayerData.FileName = string.Empty;
                    _shapeFileMapLayerData.HasProjectionInfo = false;
                    _shapeFileMapLayerData.SRIDCode = int.MinValue;
                }
            }
        }

        private void SRIDTextBox_OnTextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            // Accepts a trimmed non-negative integer that ProjectionHelper also accepts, such as "
            // 4326 ".
            if (int.TryParse(_sridTextBox.Text.Trim(), out int sridValue) && (sridValue >= 0) && ProjectionHelper.IsValid(sridValue))
            {
                _shapeFileMapLayerData.SRIDCode = sridValue;
                _sridValidationErrorStackPanel.Visibility = Visibility.Collapsed;
                _shapeFileMapLayerData.SRIDCodeInputError = false;
            }
            else
            {
                // Blank text counts as no SRID and shows no error. Text such as abc or -5 shows
                // the error and sets the flag, which keeps the data not ready.
                _shapeFileMapLayerData.SRIDCode = int.MinValue;
                _sridValidationErrorStackPanel.Visibility = string.IsNullOrWhiteSpace(_sridTextBox.Text) ? Visibility.Collapsed : Visibility.Visible;
                _shapeFileMapLayerData.SRIDCodeInputError = !string.IsNullOrWhiteSpace(_sridTextBox.Text.Trim());
            }
        }
    }
}
