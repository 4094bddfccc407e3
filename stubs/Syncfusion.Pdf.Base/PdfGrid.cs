// Stand-in for Syncfusion Essential PDF: the grid, a DataTable laid out as a header row and rows of
// cells with their styles; drawn through the light table's layout.
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using Syncfusion.Pdf.Graphics;
using Syncfusion.Pdf.Tables;

namespace Syncfusion.Pdf.Grid
{
    public class PdfBorders
    {
        /// <summary>The pen of the four borders of a cell.</summary>
        public PdfPen All { get; set; }
    }

    public class PdfGridCellStyle
    {
        public PdfBorders Borders { get; } = new PdfBorders();

        public PdfBrush TextBrush { get; set; }

        public PdfFont Font { get; set; }
    }

    public class PdfGridCell
    {
        public PdfGridCellStyle Style { get; set; }
    }

    public class PdfGridRow
    {
        private readonly List<PdfGridCell> _cells = new List<PdfGridCell>();

        internal PdfGridRow(int cellCount)
        {
            for (int i = 0; i < cellCount; i++)
                _cells.Add(new PdfGridCell());
        }

        public IReadOnlyList<PdfGridCell> Cells => _cells;

        /// <summary>Gives every cell of the row the style.</summary>
        public void ApplyStyle(PdfGridCellStyle style)
        {
            foreach (PdfGridCell cell in _cells)
                cell.Style = style;
        }
    }

    public class PdfGrid
    {
        private object _dataSource;
        private readonly List<PdfGridRow> _headers = new List<PdfGridRow>();
        private readonly List<PdfGridRow> _rows = new List<PdfGridRow>();

        /// <summary>A DataTable; setting it makes the header row of its column names and a row for each of its rows.</summary>
        public object DataSource
        {
            get { return _dataSource; }
            set
            {
                _dataSource = value;
                _headers.Clear();
                _rows.Clear();
                if (value is DataTable table)
                {
                    _headers.Add(new PdfGridRow(table.Columns.Count));
                    for (int i = 0; i < table.Rows.Count; i++)
                        _rows.Add(new PdfGridRow(table.Columns.Count));
                }
            }
        }

        public IReadOnlyList<PdfGridRow> Headers => _headers;

        public IReadOnlyList<PdfGridRow> Rows => _rows;

        /// <summary>
        /// Draws the header and the rows from the location to the right edge of the client area, the columns sharing
        /// the width. The header takes the style of its first cell, the even rows that of the first row's first cell and
        /// the odd rows that of the second row's (a default cell style where none is set).
        /// </summary>
        public PdfLayoutResult Draw(PdfPage page, PointF location)
        {
            var table = new PdfLightTable { DataSource = _dataSource, ColumnProportionalSizing = true };
            table.Style.ShowHeader = _headers.Count > 0;
            table.Style.HeaderStyle = CellStyle(_headers.Count > 0 ? _headers[0] : null);
            table.Style.DefaultStyle = CellStyle(_rows.Count > 0 ? _rows[0] : null);
            if (_rows.Count > 1)
                table.Style.AlternateStyle = CellStyle(_rows[1]);
            return table.Draw(page, location, new PdfLayoutFormat());
        }

        private static PdfCellStyle CellStyle(PdfGridRow row)
        {
            var result = new PdfCellStyle();
            PdfGridCellStyle style = row != null && row.Cells.Count > 0 ? row.Cells[0].Style : null;
            if (style != null)
            {
                result.Font = style.Font ?? result.Font;
                result.TextBrush = style.TextBrush ?? result.TextBrush;
                result.BorderPen = style.Borders.All ?? result.BorderPen;
            }
            return result;
        }
    }
}
