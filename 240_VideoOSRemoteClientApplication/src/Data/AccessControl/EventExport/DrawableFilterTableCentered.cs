/*
 * Draws key/value filter entries as a table horizontally centered on the page, with keys in the
 * right/top format and values in the default format. A handler on the table's cell layout event is
 * attached only for the duration of the base Draw, and draws one cell of the first row by hand in
 * the default font.
 */
using System.Collections.Generic;
using System.Linq;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;
using Syncfusion.Pdf.Tables;

using VideoOS.RemoteClient.AccessControl;

namespace VideoOS.RemoteClient.Application.Data.AccessControl.EventExport
{
    /// <summary>
    /// Class that draws a filter table centered.
    /// </summary>
    public class DrawableFilterTableCentered : DrawableKeyValueTable, IDrawable
    {
        private PageSettings _settings;

        /// <summary>
        /// Constructor.
        /// Composition pattern.
        /// </summary>
        public DrawableFilterTableCentered(IEnumerable<ExportFilterData> filter, PageSettings settings)
            : base(filter != null ? filter.Select(f => new KeyValuePair<string, string>(f.FilterKey, f.FilterValue)) : null, 
                   settings.RightTopStringFormat, 
                   settings.DefaultStringFormat)
        {
            _settings = settings;
        }

        private void pdfTable_BeginCellLayout(object sender, BeginCellLayoutEventArgs args)
        {
            // Row 0, cell index 1 is drawn here at its bounds; setting Skip keeps the table from
            // drawing that cell itself.
            if (args.RowIndex == 0 && args.CellIndex == 1)
            {
                args.Graphics.DrawString(args.Value, _settings.DefaultFont, PdfBrushes.Black, args.Bounds.X, args.Bounds.Y, _settings.DefaultStringFormat);
                args.Skip = true;
            }
        }

        /// <summary>
        /// Draws a filter table in a center position.
        /// </summary>
        /// <returns></returns>
        public new DrawingResult Draw(DrawingPosition startPosition, float width, PdfDocument doc)
        {
            PdfTable.BeginCellLayout += new BeginCellLayoutEventHandler(pdfTable_BeginCellLayout);
            // Only Y and page come from the start position. Example: page width 600, table width
            // 300 and left margin 40 give X 300 − 150 − 40 = 110.
            DrawingPosition pos = new DrawingPosition(doc.PageSettings.Width / 2 - width / 2 - doc.PageSettings.Margins.Left, startPosition.Y, startPosition.Page);
            DrawingResult res = base.Draw(pos, width, doc);
            // A new delegate for the same method and target detaches the earlier one, because
            // delegates compare by method and target.
            PdfTable.BeginCellLayout -= new BeginCellLayoutEventHandler(pdfTable_BeginCellLayout);
            return res;
        }
    }
}
