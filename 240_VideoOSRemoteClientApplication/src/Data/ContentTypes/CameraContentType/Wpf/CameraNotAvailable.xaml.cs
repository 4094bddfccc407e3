/*
 * Shows a message and a watermark image that follows the current theme, for a camera that cannot
 * be displayed. The control subscribes to the theme controller's change event when it is built and
 * updates the image on each change. Close must be called to remove that subscription.
 */
using System.Windows.Controls;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.UI.Common.WPF.Utils.Converters;

namespace VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType.Wpf
{
    /// <summary>
    /// Interaction logic for CameraNotAvailable.xaml
    /// </summary>
    public partial class CameraNotAvailable : UserControl
    {
        public CameraNotAvailable()
        {
            InitializeComponent();
            UpdateUnknownViewPicture();
            Application.ControllerManager.ThemeController.ThemeChangedEvent += ThemeController_ThemeChangedEvent;
        }

        /// <summary>
        /// The setter also puts the same message into the tooltip, where the whole text can be
        /// read.
        /// </summary>
        public string Text
        {
            set
            {
                _messageTextblock.Text = value;
                _messageTextblock.ToolTip = value;
            }
        }

        private void ThemeController_ThemeChangedEvent(object sender, Controllers.Theme.ThemeChangedEventArgs e)
        {
            UpdateUnknownViewPicture();
        }

        private void UpdateUnknownViewPicture()
        {
            // For any theme other than Dark or Light, the image source stays as it was.
            switch (Application.ControllerManager.ThemeController.Theme)
            {
                case Controllers.Theme.ThemeType.Dark:
                    _notAvailableImage.Source = OemResourceController.Instance.UnknownViewItemWatermarkImageDark
                        .ConvertImageToBitmapSource();
                    break;
                case Controllers.Theme.ThemeType.Light:
                    _notAvailableImage.Source = OemResourceController.Instance.UnknownViewItemWatermarkImageLight
                        .ConvertImageToBitmapSource();
                    break;
            }
        }

        public void Close()
        {
            Application.ControllerManager.ThemeController.ThemeChangedEvent -= ThemeController_ThemeChangedEvent;
        }
    }
}
