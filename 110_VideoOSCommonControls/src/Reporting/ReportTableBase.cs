/*
 * Shared base for report tables. It tracks the column count, optional headers and column widths,
 * and builds an empty DataTable that subclasses fill with rows. Headers and widths must match
 * ColumnCount. The exception is a table whose count is still zero: there, the first headers or
 * widths set decide the count.
 */
using System;
using System.Data;
using System.Globalization;

namespace VideoOS.Common.Controls.Reporting
{
    public abstract class ReportTableBase
    {
        private string[] _headers;
        private int[] _columnWidths;

        public bool SuppressTableStyle { get; set; }
        public bool RepeatHeader { get; set; }
        public float HeaderAngle { get; set; }
        public int ColumnCount { get; protected set; }
        public int RowCount { get; protected set; }        

        /// <summary>
        /// Columns take their names from the headers when headers are set. Otherwise ColumnCount
        /// unnamed columns are created, which DataTable names Column1, Column2 and so on.
        /// </summary>
        public virtual DataTable DataTable
        {
            get
            {
                DataTable dt = new DataTable();
                // The current UI culture governs string comparison and sorting in the returned
                // table.
                dt.Locale = CultureInfo.CurrentUICulture;
                if (_headers == null) {
                    for (int i = 0; i < ColumnCount; i++) {
                        dt.Columns.Add();
                    }
                } else {
                    foreach (string header in _headers) {
                        dt.Columns.Add(header);
                    }
                }
                return dt;
            }
        }

        public string[] GetHeaders() { return _headers; }

        public void SetHeaders(params string[] headers)
        {
            // For example, with ColumnCount 3, three headers are accepted and two throw. With
            // ColumnCount 0, two headers set the count to 2. Passing null clears the headers
            // without any check.
            if (headers != null && headers.Length != ColumnCount) {
                if (ColumnCount == 0) {
                    ColumnCount = headers.Length;
                } else {
                    throw new ArgumentException("Invalid number of columns.", "headers");
                }
            }
            _headers = headers;
        }

        public int[] GetColumnWidths() { return _columnWidths; }

        /// <summary>
        /// Widths follow the same count rule as headers. They are only stored here, and the array
        /// is kept by reference rather than copied.
        /// </summary>
        public void SetColumnWidths(params int[] columnWidths)
        {
            if (columnWidths != null && columnWidths.Length != ColumnCount) {
                if (ColumnCount == 0) {
                    ColumnCount = columnWidths.Length;
                } else {
                    throw new ArgumentException("Invalid number of columns.", "columnWidths");
                }
            }
            _columnWidths = columnWidths;
        }
    }
}
