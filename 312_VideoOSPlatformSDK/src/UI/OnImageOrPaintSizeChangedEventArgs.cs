/*
 * Event data holding the width and height of the paint area and of the image, as four integers.
 */
namespace VideoOS.Platform.SDK.UI
{
    internal class OnImageOrPaintSizeChangedEventArgs : System.EventArgs
    {
        public int PaintWidth { get; set; }
        public int PaintHeight { get; set; }
        public int ImageWidth { get; set; }
        public int ImageHeight { get; set; }
    }
}
