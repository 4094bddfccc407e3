/*
 * Places ImageContentHolderContent inside the shared content-holder frame. It turns raw mouse
 * presses into the click and double-click events that ImageContentHolder listens to. Calls for
 * image, aspect ratio, error text and focus go straight through to the inner grid.
 */
using System;
using System.Windows.Input;
using System.Windows.Media;

namespace VideoOS.RemoteClient.Application.Data.ContentTypes.ImageContentType
{
    /// <summary>
    /// ImageContentHolderWpf
    /// </summary>
    public class ImageContentHolderWpf : ContentHolderWpfBase, IImageContentHolderControl
    {
        /// <summary>
        /// Both events start with empty delegates, so they can be raised without a null check even
        /// when nothing has subscribed.
        /// </summary>
        public event EventHandler ClickEvent = delegate { };
        public event EventHandler DoubleClickEvent = delegate { };

        private readonly ImageContentHolderContent _imageContentHolderContent =
            new ImageContentHolderContent();

        public ImageContentHolderWpf()
        {
            SetContent(_imageContentHolderContent, "ImageViewItem");
            MouseDown += ImageContentHolderWpf_MouseDown;
        }

        public ImageSource Image
        {
            set
            {
                _imageContentHolderContent.Image = value;
            }
        }

        public bool MainTainImageAspectRatio
        {
            set
            {
                _imageContentHolderContent.MainTainImageAspectRatio = value;
            }
        }

        public void DisplayErrorOpenImage(string imageFileName)
        {
            _imageContentHolderContent.DisplayErrorOpenImageText(imageFileName);
        }

        public void ResetFocus()
        {
            _imageContentHolderContent.ResetFocus();
        }

        void ImageContentHolderWpf_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Only the left button counts. A ClickCount of 1 raises ClickEvent and 2 or more
            // raises DoubleClickEvent, so a double-click also raises a click on its first press.
            if (e.ChangedButton == MouseButton.Left)
            {
                if (e.ClickCount == 1)
                    ClickEvent(this, EventArgs.Empty);
                else if (e.ClickCount > 1)
                    DoubleClickEvent(this, EventArgs.Empty);
            }
        }
    }
}
