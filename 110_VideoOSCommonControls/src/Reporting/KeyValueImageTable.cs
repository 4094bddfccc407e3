/*
 * Builds a three-column report table from key-value pairs, plus an attached image. The third
 * column of each row stays empty, and the built table is padded with blank rows up to MinRowCount.
 */
using System.Collections.Generic;
using System.Data;
using System.Drawing;

namespace VideoOS.Common.Controls.Reporting
{
    public class KeyValueImageTable : ReportTableBase
    {
        List<KeyValuePair<string, string>> _rows = new List<KeyValuePair<string, string>>();

        public KeyValueImageTable()
        {
            ColumnCount = 3;
        }

        public void AddRow(string key, string value)
        {
            _rows.Add(new KeyValuePair<string, string>(key, value));
            RowCount++;
        }

        public override DataTable DataTable {
            get {
                DataTable dt = base.DataTable;
                foreach (KeyValuePair<string, string> pair in _rows) {
                    dt.Rows.Add(pair.Key, pair.Value);
                }
                // For example, with two pairs and MinRowCount 5, three empty rows are appended.
                // RowCount still reports 2, because padding rows are added only to the returned
                // table.
                while (dt.Rows.Count < MinRowCount) {
                    dt.Rows.Add();
                }
                return dt;
            }
        }

        public Image Image { get; set; }

        public int MinRowCount { get; set; }
    }
}
