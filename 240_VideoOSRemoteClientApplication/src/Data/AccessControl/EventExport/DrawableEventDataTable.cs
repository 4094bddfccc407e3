using System.Collections.Generic;
using System.Linq;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;
using Syncfusion.Pdf.Tables;

namespace VideoOS.RemoteClient.Application.Data.AccessControl.EventExport
{
    /// <summary>
    /// Class that draws an event data table.
    /// It is basically a key value table extended by a second event seperator line.
    /// </summary>
    public class DrawableEventDataTable : DrawableKeyValueTable, IDrawable
    {
        private PageSettings _settings;

        /// <summary>
        /// Constructor.
        /// Composition pattern.
        /// </summary>
        public DrawableEventDataTable(IEnumerable<EventExportDetailsData> data, PageSettings settings)
            : base(data != null ? data.Select(f => new KeyValuePair<string, string>(f.Key, f.Value)) : null,
                   settings.DefaultStringFormat,
                   settings.DefaultStringFormat)
        {
            _settings = settings;
        }

        /// <summary>
        /// Draws an event data table.
        /// </summary>
        /// <returns></returns>
        public new DrawingResult Draw(DrawingPosition startPosition, float width, PdfDocument doc)
        {
            // The handler is attached only for the duration of the drawing call, so repeated draws
            // do not stack handlers.
            PdfTable.BeginCellLayout += new BeginCellLayoutEventHandler(pdfTable_BeginCellLayout);
            DrawingResult res = base.Draw(startPosition, width, doc);
            PdfTable.BeginCellLayout -= new BeginCellLayoutEventHandler(pdfTable_BeginCellLayout);
            return res;
        }

        private void pdfTable_BeginCellLayout(object sender, BeginCellLayoutEventArgs args)
        {
            // Only the first row's spacer cell is replaced with bold text, at the start of the
            // spacer cell.
            if (args.RowIndex == 0 && args.CellIndex == 1)
            {
                args.Graphics.DrawString(args.Value, _settings.BoldFont, PdfBrushes.Black, args.Bounds.X, args.Bounds.Y, _settings.DefaultStringFormat);
                args.Skip = true;
            }
        }
    }
}
