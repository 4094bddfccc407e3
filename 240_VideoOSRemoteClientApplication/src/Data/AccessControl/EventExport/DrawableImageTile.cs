/*
 * Draws one camera tile into a PDF: a camera-name caption on top, and below it a gray box holding
 * the event image scaled to fit, or a no-image message when there are no bytes. Draw first asks
 * PageHelper for a position with room for a full tile height, then draws every part on that page,
 * so a tile is never split across pages. FitText shortens the caption before DrawCellText puts it
 * on the page. The returned end position is one tile width to the right of the start and one tile
 * height below it, so callers can use it to place the next tile or row.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;
using VideoOS.RemoteClient.Application.Data.AccessControl.EventExport.Resources;

namespace VideoOS.RemoteClient.Application.Data.AccessControl.EventExport
{
    public class DrawableImageTile : IDrawable
    {
        private ImageTileData _imageTileData;
        private PageSettings _settings;

        /// <summary>
        /// Both arguments are required; a null in either raises InvalidDrawingDataException, so
        /// Draw can use the fields without checking them.
        /// </summary>
        public DrawableImageTile(ImageTileData imageTileData, PageSettings settings)
        {
            if (imageTileData == null || settings == null)
            {
                throw new InvalidDrawingDataException("Invalid image tile data");
            }
            _imageTileData = imageTileData;
            _settings = settings;
        }

        public DrawingResult Draw(DrawingPosition startPosition, float width, PdfDocument doc)
        {
            // With a null position or document nothing is drawn, and the start position is
            // returned as both start and end.
            if (startPosition != null && doc != null)
            {
                DrawingPosition position = PageHelper.AddPageIfNeeded(doc, startPosition, _settings.ImageTileHeight);

                Bitmap source = null;
                MemoryStream stream = null;

                // The caption band is 10 points high, which is the same offset used to move the
                // image box down below it.
                RectangleF cameraNameBounds = new RectangleF(position.X, position.Y, _settings.ImageWidth, 10f);
                string text = FitText(_imageTileData.CameraName, cameraNameBounds.Width, _settings.DefaultFont, _settings.DefaultStringFormat);
                DrawCellText(text, PageHelper.GetPage(doc, position.Page).Graphics, cameraNameBounds, _settings.DefaultFont);

                RectangleF imageBounds = new RectangleF(position.X, position.Y + 10, _settings.ImageWidth, _settings.ImageHeight);
                // The filled box covers the whole image area, so the space left around a scaled
                // image stays gray.
                PageHelper.GetPage(doc, position.Page).Graphics.DrawRectangle(_settings.ImageBackgroundBrush, imageBounds);

                if (_imageTileData.Image != null)
                {                    
                    // The byte sequence is copied into an array because MemoryStream takes a byte
                    // array.
                    stream = new MemoryStream(_imageTileData.Image.ToArray());
                    source = new Bitmap(stream);

                    RectangleF imageRectangle;
                    
                    // if image is portrait aspect then use PdfBitmap using full height of image part and calculated width based on original image aspect ratio

                    if ((float)source.Size.Width / source.Size.Height >= _settings.ImageWidth / _settings.ImageHeight)
                    {
                        // A source at least as wide as the box, by aspect ratio, fills the box
                        // width and is centered vertically; e.g. a 1920x1080 frame in a 120x90 box
                        // is 67.5 high and starts (90-67.5)/2+10 = 21.25 below the tile top, where
                        // the 10 is the caption band.
                        float imageBitmapHeight = _settings.ImageWidth / source.Size.Width * source.Size.Height;
                        float dy = (_settings.ImageHeight - imageBitmapHeight) / 2 + 10;
                        imageRectangle = new RectangleF(position.X, position.Y + dy, _settings.ImageWidth, imageBitmapHeight);
                    }
                    else
                    {
                        // A narrower source fills the box height and is centered horizontally;
                        // e.g. a 600x800 image in a 120x90 box is 67.5 wide, with dx =
                        // (120-67.5)/2 = 26.25.
                        float imageBitmapWidth = _settings.ImageHeight / source.Size.Height * source.Size.Width;
                        float dx = (_settings.ImageWidth - imageBitmapWidth) / 2;
                        imageRectangle = new RectangleF(position.X + dx, position.Y + 10, imageBitmapWidth, _settings.ImageHeight);
                    }

                    PdfImage pdfImage = new PdfBitmap(source);
                    PageHelper.GetPage(doc, position.Page).Graphics.DrawImage(pdfImage, imageRectangle);
                    // The bitmap is disposed before the stream it was built from, because a GDI+
                    // bitmap created from a stream keeps reading that stream for its whole
                    // lifetime.
                    source.Dispose();
                    source = null;
                    stream.Dispose();
                    stream = null;
                }
                else
                {
                    PageHelper.GetPage(doc , position.Page).Graphics.DrawString(Strings.ExportNoImageText, _settings.DefaultFont, 
                                                                                PdfBrushes.Black, imageBounds, _settings.CenterStringFormat);
                }

                // The end advances by the tile width and height, which include the margins around
                // the image and not only the image size.
                return new DrawingResult(position, new DrawingPosition(position.X + _settings.ImageTileWidth, position.Y + _settings.ImageTileHeight, position.Page));
            }
            return new DrawingResult(startPosition, startPosition);
        }

        /// <summary>
        /// The text is drawn at the top-left corner of bounds and is not clipped, so FitText must
        /// already have shortened it; null text draws nothing.
        /// </summary>
        private static void DrawCellText(string text, PdfGraphics graphics, RectangleF bounds, PdfFont font)
        {
            if (text != null)
            {
                graphics.DrawString(text, font, PdfBrushes.Black, bounds.X, bounds.Y);
            }
        }

        /// <summary>
        /// Returns the text unchanged when it fits. Otherwise it appends characters one at a time,
        /// measuring each on its own plus the width of "...", and cuts with "..." at the first
        /// character that would overflow; the first character is always kept before the ellipsis.
        /// If the summed per-character widths never exceed width, the loop runs out and an empty
        /// string is returned.
        /// </summary>
        private static string FitText(string text, float width, PdfTrueTypeFont font, PdfStringFormat format)
        {
            SizeF requiredSize = font.MeasureString(text, format);
            if (requiredSize.Width > width)
            {
                StringBuilder builder = new StringBuilder();
                SizeF dotsSize = font.MeasureString("...", format);
                float size = dotsSize.Width;
                if (text != null)
                {
                    foreach (char c in text)
                    {
                        SizeF charSize = font.MeasureString(c.ToString(), format);
                        size += charSize.Width;
                        if (size > width && builder.Length > 0)
                        {
                            return builder.Append("...").ToString();
                        }
                        builder.Append(c);
                    }
                }
                return "";
            }
            return text;
        }
    }
}
