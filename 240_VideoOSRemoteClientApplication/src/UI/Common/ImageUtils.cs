using System.Drawing;


namespace VideoOS.RemoteClient.Application.UI.Common
{
    /// <summary>
    /// Various utility functions for manipulating images.
    /// </summary>
    public class ImageUtils
    {
        /// <summary>
        /// Add an overlay image to the top of an existing image. returning the results as a new instance of the base image.
        /// </summary>
        public static Image AddImageOverlay(Image image, Image overlay)
        {
            // Draws onto a new copy, so the image passed in is left unchanged. The caller owns the
            // returned bitmap.
            Image returnImage = new Bitmap(image);
            Graphics graphics = Graphics.FromImage(returnImage);
            // The overlay is stretched to the base image's width and height, whatever its own
            // size.
            graphics.DrawImage(overlay, 0, 0, returnImage.Width, returnImage.Height);
            graphics.Dispose();
            return returnImage;
        }
    }
}
