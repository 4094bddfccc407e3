/*
 * Builds a plain report table of string rows. Its width is fixed by the first row added, unless
 * headers or widths have already set the column count.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace VideoOS.Common.Controls.Reporting
{
    public class StandardTable : ReportTableBase
    {
        List<string[]> _rows = new List<string[]>();

        public void AddRow(params string[] row)
        {
            if (row == null)
                throw new ArgumentNullException("row");
            // For example, a first row of four values sets ColumnCount to 4, and any later row of
            // a different length throws.
            if (ColumnCount == 0)
                ColumnCount = row.Length;
            else if (row.Length != ColumnCount)
                throw new ArgumentException("Invalid number of parameters.");

            _rows.Add(row);
            RowCount++;
        }

        /// <summary>
        /// With no rows, RemoveAt throws ArgumentOutOfRangeException before RowCount is changed.
        /// </summary>
        public void RemoveLastRow()
        {
            _rows.RemoveAt(_rows.Count - 1);
            RowCount--;
        }

        public override DataTable DataTable
        {
            get
            {
                DataTable dt = base.DataTable;
                foreach (string[] row in _rows)
                {
                    dt.Rows.Add(row);
                }
                return dt;
            }
        }
    }
}
