/*
 * Event data for image viewer events, carrying a StartVideo flag.
 */
namespace VideoOS.Platform.SDK.UI
{
    internal class ImageViewerEventArgs : System.EventArgs
    {
        public bool StartVideo { get; set; }
    }
}
