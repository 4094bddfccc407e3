/*
 * A WPF grid that shows the picture and a not-found message. ImageContentHolderWpf creates it and
 * passes its image, ratio, error and focus calls on to it.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using VideoOS.RemoteClient.Application.Data.ContentTypes.ImageContentType.resources;

namespace VideoOS.RemoteClient.Application.Data.ContentTypes.ImageContentType
{
    /// <summary>
    /// Interaction logic for ImageContentHolderContent.xaml
    /// </summary>
    public partial class ImageContentHolderContent : Grid
    {
        public ImageContentHolderContent()
        {
            InitializeComponent();
        }

        public ImageSource Image
        {
            set
            {
                _image.Source = value;
                // A new image clears any earlier error message, so a successful reload hides the
                // not-found text.
                _errorMessage.Text = string.Empty;
            }
        }

        public bool MainTainImageAspectRatio
        {
            set
            {
                // Uniform scales the image and keeps its proportions; Fill stretches it to the
                // cell and can distort it.
                _image.Stretch = value ? Stretch.Uniform : Stretch.Fill;
            }
        }

        internal void DisplayErrorOpenImageText(string imageFileName)
        {
            // Only the message text changes here; the image source keeps whatever it showed
            // before.
            _errorMessage.Text = string.Format(CultureInfo.CurrentCulture, Strings.ImageNotFoundText, imageFileName);
        }

        internal void ResetFocus()
        {
            _image.Focus();
        }
    }
}
