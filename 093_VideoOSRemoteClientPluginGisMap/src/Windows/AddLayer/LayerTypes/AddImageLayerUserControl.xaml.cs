/*
 * Wires the image layer form's Browse button to the file browser and pushes the chosen path and
 * image into the shared AddImageLayerData, which also serves as the DataContext.
 */
using System.Windows;
using System.Windows.Controls;
using VideoOS.RemoteClient.Application;
using VideoOS.RemoteClient.Plugin.GisMap.Utils;
using VideoOS.RemoteClient.Plugin.GisMap.Windows.GisMapSetup;

namespace VideoOS.RemoteClient.Plugin.GisMap.Windows.AddLayer.LayerTypes
{
    public partial class AddImageLayerUserControl : UserControl
    {
        private AddImageLayerData _imageLayerData;

        public AddImageLayerUserControl(AddImageLayerData data)
        {
            InitializeComponent();
            Application.Application.ControllerManager.ThemeController.AddWpfControl(this);
            _imageLayerData = data;
            DataContext = data;
        }

        private void Browse_OnClick(object sender, RoutedEventArgs e)
        {
            _fileValidationErrorStackPanel.Visibility = Visibility.Collapsed;

            ImageBrowseResult result = FileBrowser.BrowseForImage();

            // A cancelled browse leaves everything unchanged.
            if (result != ImageBrowseResult.NoResult)
            {
                if (result.ValidationMessage == ValidationMessageType.NoError)
                {
                    _imageLayerData.FileName = result.FileName;
                    _imageLayerData.SelectedImage = result.Image;
                    // Focusing the file box with the caret at the end shows the tail of a long
                    // path, and then focus returns to the control.
                    _fileTextBox.Focus();
                    _fileTextBox.CaretIndex = _fileTextBox.Text.Length;
                    _fileTextBox.ScrollToEnd();
                    Focus();
                }
                else
                {
                    // A rejected file clears both the path and the image, so the data is not
                    // ready. The error panel appears only if the message text is non-blank.
                    _imageLayerData.FileName = string.Empty;
                    _imageLayerData.SelectedImage = null;
                    _fileValidationErrorTextBlock.Text = FileBrowser.GetErrorMessage(result.ValidationMessage);
                    _fileValidationErrorStackPanel.Visibility = string.IsNullOrWhiteSpace(_fileValidationErrorTextBlock.Text)  
                        ? Visibility.Collapsed : Visibility.Visible;
                }
            }
        }
    }
}
