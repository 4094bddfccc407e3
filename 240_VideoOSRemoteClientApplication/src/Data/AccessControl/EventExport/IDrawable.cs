using Syncfusion.Pdf;

namespace VideoOS.RemoteClient.Application.Data.AccessControl.EventExport
{
    /// <summary>
    /// Defines an interface the has drawn and prepared for drawing functionality.
    /// </summary>
    public interface IDrawable
    {
        /// <summary>
        /// Draws the Drawable.
        /// </summary>
        /// <param name="startPosition">The start position.</param>
        /// <param name="width"></param>
        /// <param name="doc"></param>
        /// <returns></returns>
        DrawingResult Draw(DrawingPosition startPosition, float width, PdfDocument doc);
    }
}
