/*
 * Lays out one exported event: an image table placed at the settings' X offset, the event's
 * key/value data in the column to its left, and a separator line below whichever of the two ends
 * lower. Each part comes from the injected factory and is drawn in this order, because the data
 * table starts where the image table actually started and the separator needs both end positions.
 * The caller gets back the separator's result.
 */
using Syncfusion.Pdf;

namespace VideoOS.RemoteClient.Application.Data.AccessControl.EventExport
{
    /// <summary>
    /// Class that draws a complete event (image table and event data).
    /// </summary>
    public class DrawableEvent : IDrawable
    {
        private EventExportData _eventData;
        private PageSettings _settings;
        private IDrawableFactory _factory;

        /// <summary>
        /// Constructor
        /// Composition pattern
        /// </summary>
        /// <param name="eventData"></param>
        /// <param name="settings"></param>
        /// <param name="factory"></param>
        public DrawableEvent(EventExportData eventData, PageSettings settings, IDrawableFactory factory)
        {
            _eventData = eventData;
            _settings = settings;
            _factory = factory;
        }

        /// <summary>
        /// Draws an event.
        /// </summary>
        /// <returns></returns>
        public DrawingResult Draw(DrawingPosition startPosition, float width, PdfDocument doc)
        {
            IDrawable imageTableDrawable = _factory.CreateDrawableImageTable(_eventData.ImageData, _settings);
            // The image table fills the width left between its X offset and the right page margin.
            DrawingResult imageTableOverlap = imageTableDrawable.Draw(new DrawingPosition(startPosition.X + _settings.ImageTableXOffset, startPosition.Y, startPosition.Page), doc.PageSettings.Width - startPosition.X - _settings.ImageTableXOffset - doc.PageSettings.Margins.Right, doc);

            IDrawable eventDataTableDrawable = _factory.CreateDrawableEventDataTable(_eventData.EventData, _settings);
            // Starts at X 0 on the image table's reported start Y and page, which may be a later
            // page than requested, so both columns are top-aligned; its width is the image table's
            // X offset.
            DrawingResult eventDataTableOverlap = eventDataTableDrawable.Draw(new DrawingPosition(0, imageTableOverlap.StartPosition.Y, imageTableOverlap.StartPosition.Page), _settings.ImageTableXOffset, doc);

            IDrawable separatorLineDrawable = _factory.CreateDrawableSeparatorLine();
            if (ComparePosition(eventDataTableOverlap.EndPosition, imageTableOverlap.EndPosition) > 0)
            {
                return separatorLineDrawable.Draw(eventDataTableOverlap.EndPosition, doc.PageSettings.Width - doc.PageSettings.Margins.Right, doc);                
            }
            else
            {
                return separatorLineDrawable.Draw(imageTableOverlap.EndPosition, doc.PageSettings.Width - doc.PageSettings.Margins.Right, doc);                
            }
        }

        /// <summary>
        /// Orders positions by page first, then by Y; for example page 2 at Y 100 comes after page
        /// 1 at Y 700, so the separator goes to page 2.
        /// </summary>
        private static int ComparePosition(DrawingPosition pos1, DrawingPosition pos2)
        {
            int pageComparison = pos1.Page.CompareTo(pos2.Page);
            if (pageComparison == 0)
            {
                return pos1.Y.CompareTo(pos2.Y);
            }
            else
            {
                return pageComparison;
            }
        }
    }
}
