/*
 * Builds a two-column report table whose rows are the key-value pairs collected by AddRow; they
 * become DataTable rows on each read of DataTable.
 */
using System.Collections.Generic;
using System.Data;

namespace VideoOS.Common.Controls.Reporting
{
    public class KeyValueTable : ReportTableBase
    {
        List<KeyValuePair<string, string>> _rows = new List<KeyValuePair<string, string>>();

        public KeyValueTable()
        {
            ColumnCount = 2;
        }

        public void AddRow(string key, string value)
        {
            _rows.Add(new KeyValuePair<string, string>(key, value));
            RowCount++;
        }

        public override DataTable DataTable {
            get {
                // Each read builds a new DataTable from the base columns, so edits to a returned
                // table do not affect later reads.
                DataTable dt = base.DataTable;
                foreach (KeyValuePair<string, string> pair in _rows) {
                    dt.Rows.Add(pair.Key, pair.Value);
                }
                return dt;
            }
        }
    }
}
