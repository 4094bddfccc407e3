/*
 * Draws a thin light-gray horizontal rule across the given width, 10 points below the start, and
 * returns where the next content should begin, moving to a new page when there is no room.
 */
using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;

namespace VideoOS.RemoteClient.Application.Data.AccessControl.EventExport
{
    public class DrawableSeparatorLine : IDrawable
    {
        public DrawingResult Draw(DrawingPosition startPosition, float width, PdfDocument doc)
        {
            startPosition = PageHelper.AddPageIfNeeded(doc, startPosition, 11f);

            float dy = startPosition.Y + 10;
            PdfPen pen = new PdfPen(PdfBrushes.LightGray, 0.5F);
            PageHelper.GetPage(doc, startPosition.Page).Graphics.DrawLine(pen, 0, dy, width, dy);

            // If less than 11 points remain under the line, the end is the top of the next page;
            // otherwise it is 11 points below the line, e.g. a start at Y 100 draws the line at
            // 110 and ends at 121.
            DrawingPosition endPosition = PageHelper.AddPageIfNeeded(doc, new DrawingPosition(startPosition.X, dy, startPosition.Page), 11f);
            if (endPosition.Y == 0f)
            {
                return new DrawingResult(startPosition, endPosition);
            }

            endPosition.Y = dy + 1 + 10;
            return new DrawingResult(startPosition, endPosition);
        }
    }
}
