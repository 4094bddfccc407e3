using System.Drawing;

using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;

namespace VideoOS.RemoteClient.Application.Data.AccessControl.EventExport
{
    /// <summary>
    /// Class that simply draws a image.
    /// </summary>
    /// <remarks>
    /// The image is stretched (m:n) to the given width.
    /// </remarks>
    public class DrawableImage : IDrawable
    {
        private Image _image;

        /// <summary>
        /// Constructor.
        /// Composition pattern.
        /// </summary>
        /// <param name="image"></param>
        public DrawableImage(Image image)
        {
            _image = image;
        }

        /// <summary>
        /// Draws a image. 
        /// The image is resized to fit into the width.
        /// </summary>
        /// <returns></returns>
        public DrawingResult Draw(DrawingPosition startPosition, float width, PdfDocument doc)
        {
            // If any argument is null, nothing is drawn and the end equals the start.
            if (startPosition != null && _image != null && doc != null)
            {
                // The height keeps the aspect ratio. Example: an image 640 by 480 at width 200
                // gives height 150.
                float height = width / _image.Size.Width * _image.Size.Height;
                DrawingPosition currentPos = PageHelper.AddPageIfNeeded(doc, startPosition, height);
                RectangleF rect = new RectangleF(currentPos.X, currentPos.Y, width, height);
                // A new PdfBitmap is created for every draw, even for the same image.
                PdfImage toDisplay = new PdfBitmap(_image);

                var page = PageHelper.GetPage(doc, currentPos.Page);
                page.Graphics.DrawImage(toDisplay, rect);
                return new DrawingResult(currentPos, new DrawingPosition(rect.X + rect.Width, rect.Y + rect.Height, currentPos.Page));
            }
            else
            {
                return new DrawingResult(startPosition, startPosition);
            }
        }
    }
}
