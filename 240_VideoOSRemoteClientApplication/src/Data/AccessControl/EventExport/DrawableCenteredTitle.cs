/*
 * Draws one line of text horizontally centered within a given width, letting PageHelper pick the
 * page and Y for the measured height, and reports the occupied area as a DrawingResult.
 */
using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;

namespace VideoOS.RemoteClient.Application.Data.AccessControl.EventExport
{
    /// <summary>
    /// Class that can draw a string centered.
    /// </summary>
    public class DrawableCenteredTitle : IDrawable
    {
        private PdfTrueTypeFont _font;
        private PageSettings _settings;
        private string _title;

        /// <summary>
        /// Constructor
        /// Composition pattern
        /// </summary>
        public DrawableCenteredTitle(string title, PageSettings settings, PdfTrueTypeFont font)
        {
            _title = title;
            _font = font;
            _settings = settings;
        }

        /// <summary>
        /// Draws the centered title.
        /// </summary>
        /// <returns></returns>
        public DrawingResult Draw(DrawingPosition startPosition, float width, PdfDocument doc)
        {
            // Measured once with the default format; this one size drives the page check, the
            // centering and the returned height.
            var size = _font.MeasureString(_title, _settings.DefaultStringFormat);
            DrawingPosition currentPos = PageHelper.AddPageIfNeeded(doc, startPosition, size.Height);
            var page = PageHelper.GetPage(doc, currentPos.Page);
            // Example: width 400 and a title 100 wide puts the text at start X plus 200 − 50 =
            // 150.
            page.Graphics.DrawString(_title, _font, PdfBrushes.Black, startPosition.X + (width / 2 - size.Width / 2), currentPos.Y, _settings.DefaultStringFormat);

            return new DrawingResult(currentPos, new DrawingPosition(currentPos.X + width, currentPos.Y + size.Height, currentPos.Page));
        }
    }
}
