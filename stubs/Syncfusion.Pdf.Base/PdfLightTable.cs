// Stand-in for Syncfusion Essential PDF: the light table, which lays out a DataTable as rows of
// cells across the client width, page after page.
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using Syncfusion.Pdf.Graphics;

namespace Syncfusion.Pdf.Tables
{
    public enum PdfHeaderSource
    {
        ColumnCaptions,
        Rows
    }

    public class PdfLightTableException : Exception
    {
        public PdfLightTableException(string message)
            : base(message)
        {
        }
    }

    public class PdfCellStyle
    {
        /// <summary>Helvetica of 8 points, black text and black borders.</summary>
        public PdfCellStyle()
            : this(new PdfStandardFont(PdfFontFamily.Helvetica, 8), PdfBrushes.Black, PdfPens.Black)
        {
        }

        public PdfCellStyle(PdfFont font, PdfBrush fontBrush, PdfPen borderPen)
        {
            Font = font;
            TextBrush = fontBrush;
            BorderPen = borderPen;
        }

        public PdfFont Font { get; set; }

        public PdfBrush TextBrush { get; set; }

        public PdfPen BorderPen { get; set; }

        public PdfBrush BackgroundBrush { get; set; }

        public PdfStringFormat StringFormat { get; set; }
    }

    public class PdfLightTableStyle
    {
        public PdfCellStyle DefaultStyle { get; set; }

        /// <summary>The style of the odd rows, when set.</summary>
        public PdfCellStyle AlternateStyle { get; set; }

        public PdfCellStyle HeaderStyle { get; set; }

        public bool ShowHeader { get; set; }

        /// <summary>Draws the header again at the top of each page that the table goes on to.</summary>
        public bool RepeatHeader { get; set; }

        public PdfHeaderSource HeaderSource { get; set; }

        /// <summary>The line around the table.</summary>
        public PdfPen BorderPen { get; set; }

        public float CellPadding { get; set; }
    }

    public class PdfColumn
    {
        /// <summary>With proportional sizing, the share of the table width.</summary>
        public float Width { get; set; } = 100;

        /// <summary>The alignment of this column's cells; the cell style's when null.</summary>
        public PdfStringFormat StringFormat { get; set; }
    }

    public class PdfColumnCollection
    {
        internal readonly List<PdfColumn> Items = new List<PdfColumn>();

        public int Count => Items.Count;

        public PdfColumn this[int index] => Items[index];
    }

    public class PdfRowCollection
    {
        private readonly PdfLightTable _table;

        internal PdfRowCollection(PdfLightTable table)
        {
            _table = table;
        }

        public int Count => (_table.DataSource as DataTable)?.Rows.Count ?? 0;
    }

    public class BeginCellLayoutEventArgs : EventArgs
    {
        internal BeginCellLayoutEventArgs(PdfGraphics graphics, int rowIndex, int cellIndex, RectangleF bounds, string value)
        {
            Graphics = graphics;
            RowIndex = rowIndex;
            CellIndex = cellIndex;
            Bounds = bounds;
            Value = value;
        }

        public PdfGraphics Graphics { get; }

        /// <summary>-1 for the header row.</summary>
        public int RowIndex { get; }

        public int CellIndex { get; }

        public RectangleF Bounds { get; }

        public string Value { get; }

        /// <summary>Set by a handler that draws the cell itself.</summary>
        public bool Skip { get; set; }
    }

    public class EndCellLayoutEventArgs : EventArgs
    {
        internal EndCellLayoutEventArgs(PdfGraphics graphics, int rowIndex, int cellIndex, RectangleF bounds)
        {
            Graphics = graphics;
            RowIndex = rowIndex;
            CellIndex = cellIndex;
            Bounds = bounds;
        }

        public PdfGraphics Graphics { get; }

        public int RowIndex { get; }

        public int CellIndex { get; }

        public RectangleF Bounds { get; }
    }

    public delegate void BeginCellLayoutEventHandler(object sender, BeginCellLayoutEventArgs args);

    public delegate void EndCellLayoutEventHandler(object sender, EndCellLayoutEventArgs args);

    public class PdfLightTable
    {
        private object _dataSource;

        public PdfLightTable()
        {
            Rows = new PdfRowCollection(this);
        }

        public event BeginCellLayoutEventHandler BeginCellLayout;

        public event EndCellLayoutEventHandler EndCellLayout;

        public PdfLightTableStyle Style { get; set; } = new PdfLightTableStyle();

        public PdfColumnCollection Columns { get; } = new PdfColumnCollection();

        public PdfRowCollection Rows { get; }

        /// <summary>Column widths are shares of the table width (otherwise points).</summary>
        public bool ColumnProportionalSizing { get; set; }

        /// <summary>A DataTable; setting it makes one column for each of its columns.</summary>
        public object DataSource
        {
            get { return _dataSource; }
            set
            {
                // Any source other than a DataTable gives no columns and no rows here, whereas
                // Syncfusion also takes other data sources.
                _dataSource = value;
                Columns.Items.Clear();
                if (value is DataTable table)
                {
                    for (int i = 0; i < table.Columns.Count; i++)
                        Columns.Items.Add(new PdfColumn());
                }
            }
        }

        /// <summary>
        /// Draws the header (when shown) and the rows from the location to the right edge of the
        /// client area. A row that does not fit goes to the next page of the section. Throws when
        /// the header and first row do not fit where the table starts.
        /// </summary>
        public PdfLayoutResult Draw(PdfPage page, PointF location, PdfLayoutFormat format)
        {
            return Draw(page, location.X, location.Y, page.GetClientSize().Width - location.X, format);
        }

        /// <summary>
        /// Draws the table as above, the given width wide; the result names the page that the table ends on.
        /// </summary>
        public PdfLightTableLayoutResult Draw(PdfPage page, float locationX, float locationY, float width, PdfLayoutFormat format)
        {
            var location = new PointF(locationX, locationY);
            var table = DataSource as DataTable ?? new DataTable();
            SizeF client = page.GetClientSize();
            float tableWidth = width;
            var widths = new float[Columns.Count];
            float total = 0;
            foreach (PdfColumn column in Columns.Items)
                total += column.Width;
            for (int i = 0; i < widths.Length; i++)
                widths[i] = ColumnProportionalSizing && total > 0 ? Columns[i].Width * tableWidth / total : Columns[i].Width;

            // HeaderSource is never read here, so the header always comes from the column names,
            // even where Syncfusion would take it from the first rows.
            var header = new string[table.Columns.Count];
            for (int i = 0; i < header.Length; i++)
                header[i] = table.Columns[i].ColumnName;

            float headerHeight = Style.ShowHeader ? RowHeight(header, Style.HeaderStyle, widths) : 0;
            float firstRowHeight = table.Rows.Count > 0 ? RowHeight(Values(table.Rows[0]), StyleOf(0), widths) : 0;
            if (location.Y + headerHeight + firstRowHeight > client.Height)
                throw new PdfLightTableException("Can't draw table, because there is not enough space for it.");

            float top = location.Y;
            float y = top;
            if (Style.ShowHeader)
                y = DrawRow(page, -1, header, Style.HeaderStyle, location.X, y, widths, headerHeight);
            for (int row = 0; row < table.Rows.Count; row++)
            {
                string[] values = Values(table.Rows[row]);
                PdfCellStyle style = StyleOf(row);
                float height = RowHeight(values, style, widths);
                // Rows move to a new page only with the Paginate layout. With any other layout
                // they run on past the bottom of the page, whereas Syncfusion's one-page layout
                // stops at the page end.
                if (y + height > client.Height && y > 0 && format.Layout == PdfLayoutType.Paginate)
                {
                    DrawBorder(page, location.X, top, tableWidth, y - top);
                    page = page.NextPage();
                    top = y = 0;
                    if (Style.ShowHeader && Style.RepeatHeader)
                        y = DrawRow(page, -1, header, Style.HeaderStyle, location.X, y, widths, headerHeight);
                }
                y = DrawRow(page, row, values, style, location.X, y, widths, height);
            }
            DrawBorder(page, location.X, top, tableWidth, y - top);
            return new PdfLightTableLayoutResult(page, new RectangleF(location.X, top, tableWidth, y - top));
        }

        private PdfCellStyle StyleOf(int row)
        {
            return row % 2 == 1 && Style.AlternateStyle != null ? Style.AlternateStyle : Style.DefaultStyle;
        }

        private static string[] Values(DataRow row)
        {
            var values = new string[row.ItemArray.Length];
            for (int i = 0; i < values.Length; i++)
                values[i] = row[i] as string ?? (row[i] == DBNull.Value ? null : Convert.ToString(row[i], System.Globalization.CultureInfo.CurrentCulture));
            return values;
        }

        private float RowHeight(string[] values, PdfCellStyle style, float[] widths)
        {
            float height = style.Font.Height;
            for (int i = 0; i < values.Length && i < widths.Length; i++)
                height = Math.Max(height, style.Font.MeasureString(values[i], widths[i] - 2 * Style.CellPadding).Height);
            return height + 2 * Style.CellPadding;
        }

        private float DrawRow(PdfPage page, int rowIndex, string[] values, PdfCellStyle style, float x, float y, float[] widths, float height)
        {
            PdfGraphics graphics = page.Graphics;
            for (int cell = 0; cell < values.Length && cell < widths.Length; cell++)
            {
                var bounds = new RectangleF(x, y, widths[cell], height);
                var begin = new BeginCellLayoutEventArgs(graphics, rowIndex, cell, bounds, values[cell]);
                BeginCellLayout?.Invoke(this, begin);
                if (!begin.Skip)
                {
                    graphics.DrawRectangle(style.BorderPen, style.BackgroundBrush, bounds);
                    if (!string.IsNullOrEmpty(values[cell]))
                    {
                        float padding = Style.CellPadding;
                        graphics.DrawString(values[cell], style.Font, style.TextBrush,
                            new RectangleF(x + padding, y + padding, widths[cell] - 2 * padding, height - 2 * padding), Columns[cell].StringFormat ?? style.StringFormat);
                    }
                }
                EndCellLayout?.Invoke(this, new EndCellLayoutEventArgs(graphics, rowIndex, cell, bounds));
                x += widths[cell];
            }
            return y + height;
        }

        private void DrawBorder(PdfPage page, float x, float y, float width, float height)
        {
            if (Style.BorderPen != null && height > 0)
                page.Graphics.DrawRectangle(Style.BorderPen, new RectangleF(x, y, width, height));
        }
    }

    public class PdfLightTableLayoutFormat : PdfLayoutFormat
    {
    }

    public class PdfLightTableLayoutResult : PdfLayoutResult
    {
        internal PdfLightTableLayoutResult(PdfPage page, RectangleF bounds)
            : base(page, bounds)
        {
        }
    }
}
