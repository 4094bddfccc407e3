using System.Collections.Generic;
using System.Data;
using System.Globalization;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;
using Syncfusion.Pdf.Tables;

namespace VideoOS.RemoteClient.Application.Data.AccessControl.EventExport
{
    /// <summary>
    /// Class that is able to draw a table by given key value information.
    /// The width of the keys and the values is configurable.
    /// </summary>
    public class DrawableKeyValueTable : IDrawable
    {
        /// <summary>
        /// The table is reused, so its style and data source are replaced on each Draw.
        /// </summary>
        private PdfLightTable _pdfTable = new PdfLightTable();
        private IEnumerable<KeyValuePair<string, string>> _data;
        private PdfStringFormat _keyFormat;
        private PdfStringFormat _valueFormat;

        /// <summary>
        /// The relative width of the key string in percent.
        /// </summary>
        private float _relativeWidthKey = 100;
        
        /// <summary>
        /// The relative width of the value string in percent.
        /// </summary>
        private float _relativeWidthValue = 200;
        
        /// <summary>
        /// The space in the middle in percent.
        /// </summary>
        private float _relativeWidthCenterMargin = 1;

        /// <summary>
        /// Constructor.
        /// Composition pattern.
        /// </summary>
        /// <param name="data">A enumerator of an key value pair</param>
        /// <param name="keyFormat">Formatting of key strings</param>
        /// <param name="valueFormat">Formatting of value strings</param>
        public DrawableKeyValueTable(IEnumerable<KeyValuePair<string, string>> data, PdfStringFormat keyFormat, PdfStringFormat valueFormat)
        {
            _data = data;
            _keyFormat = keyFormat;
            _valueFormat = valueFormat;
        }

        /// <summary>
        /// Property to access the underlying Pdf table. 
        /// </summary>
        public PdfLightTable PdfTable
        {
            get { return _pdfTable; }
        }

        /// <summary>
        /// Draws a key value table.
        /// </summary>
        /// <param name="width">The expected max width to draw.</param>
        public DrawingResult Draw(DrawingPosition startPosition, float width, PdfDocument doc)
        {
            if (_data != null)
            {
                _pdfTable.Style = new PdfLightTableStyle()
                {
                    DefaultStyle = new PdfCellStyle()
                    {
                        BorderPen = PdfPens.Transparent,
                    },
                    BorderPen = PdfPens.Transparent,
                    ShowHeader = false
                };

                DataTable dataTable = new DataTable();
                dataTable.Locale = CultureInfo.CurrentCulture;
                // The middle column is an empty spacer between key and value.
                dataTable.Columns.Add(); //columns are added in the current style. But style is just the default style ;-)
                dataTable.Columns.Add();
                dataTable.Columns.Add();

                foreach (KeyValuePair<string, string> item in _data)
                {
                    dataTable.Rows.Add(item.Key, "", item.Value);
                }

                _pdfTable.DataSource = dataTable;

                _pdfTable.Columns[0].Width = _relativeWidthKey;
                _pdfTable.Columns[0].StringFormat = _keyFormat;

                _pdfTable.Columns[2].Width = _relativeWidthCenterMargin;
                // The previous line's value is overwritten here, so column 2 ends up with the
                // value width and column 1 keeps its default width.
                _pdfTable.Columns[2].Width = _relativeWidthValue;
                _pdfTable.Columns[2].StringFormat = _valueFormat;

                PdfLightTableLayoutResult result;
                try
                {
                    result = _pdfTable.Draw(PageHelper.GetPage(doc, startPosition.Page), startPosition.X, startPosition.Y, width, new PdfLightTableLayoutFormat() { Break = PdfLayoutBreakType.FitElement, Layout = PdfLayoutType.Paginate });
                }
                catch (PdfLightTableException ex)
                {
                    // The retry depends on the library's exact English message text. It retries
                    // only once, on a new page, when the table did not start at Y 0, which
                    // prevents endless page adding.
                    if (ex.Message == "Can't draw table, because there is not enough space for it." && startPosition.Y != 0)
                    {
                        //try draw it a second time:
                        DrawingPosition newStartPos = PageHelper.AddPage(doc, startPosition);
                        return Draw(newStartPos, width, doc);
                    }
                    else
                    {
                        throw;
                    }
                }
                // IndexOf is zero-based, while DrawingPosition pages are one-based, hence the +1.
                int resultPage = doc.Pages.IndexOf(result.Page) + 1;
                if (resultPage > startPosition.Page)
                {
                    // When the table spilled onto later pages, the end Y comes from the bounds on
                    // the last page.
                    return new DrawingResult(startPosition, new DrawingPosition(startPosition.X, result.Bounds.Y + result.Bounds.Height, resultPage));
                }
                else
                {
                    return new DrawingResult(startPosition, new DrawingPosition(startPosition.X, startPosition.Y + result.Bounds.Height, startPosition.Page));
                }
            }
            else
            {
                // With null data nothing is drawn, and the result has zero height.
                return new DrawingResult(startPosition, startPosition);
            }
        }
    }
}
