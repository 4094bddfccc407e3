using System.Windows.Media;

namespace VideoOS.RemoteClient.Application.Data.ContentTypes.ImageContentType
{
    /// <summary>
    /// This is implemented by the user controls that is used to display images in a view.
    /// </summary>
    public interface IImageContentHolderControl
    {
        /// <summary>
        /// Occurs when a click event occurs.
        /// </summary>
        event System.EventHandler ClickEvent;

        /// <summary>
        /// Occurs when a double-click event occurs.
        /// </summary>
        event System.EventHandler DoubleClickEvent;

        /// <summary>
        /// Sets the image to display in the control.
        /// </summary>
        ImageSource Image { set; }

        /// <summary>
        /// Should the Aspect ratio of the image be preserved?
        /// </summary>
        bool MainTainImageAspectRatio { set; }

        /// <summary>
        /// Shows that the specified image could not be opened.
        /// </summary>
        /// <param name="imageFileName">The image file that could not be opened.</param>
        void DisplayErrorOpenImage(string imageFileName);

        /// <summary>
        /// Remove the focus from the control.
        /// </summary>
        void ResetFocus();
    }
}
