/*
 * Builds a report table grouped into named sections. AddSection starts a group and AddRow appends
 * rows to the most recent one, so a section must exist before any row is added. Column 0 carries
 * the section names, and every data row is shifted one column right, leaving column 0 empty in
 * those rows.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace VideoOS.Common.Controls.Reporting
{
    public class SectionsTable : ReportTableBase
    {
        List<KeyValuePair<string, List<string[]>>> _sections = new List<KeyValuePair<string, List<string[]>>>();

        public int SectionCount { get; private set; }

        public override DataTable DataTable
        {
            get
            {
                DataTable dt = base.DataTable;
                foreach (KeyValuePair<string, List<string[]>> pair in _sections)
                {
                    // A section heading row puts the section name in column 0 and leaves every
                    // other cell null.
                    string[] section = new string[ColumnCount];
                    section[0] = pair.Key;
                    dt.Rows.Add(section);
                    foreach (string[] row in pair.Value)
                    {
                        string[] rowToAdd = new string[ColumnCount];
                        // For example, with ColumnCount 3, the row {"a","b"} becomes
                        // {null,"a","b"}.
                        row.CopyTo(rowToAdd, 1);
                        dt.Rows.Add(rowToAdd);
                    }
                }
                return dt;
            }
        }

        public void AddSection(string name)
        {
            _sections.Add(new KeyValuePair<string, List<string[]>>(name, new List<string[]>()));
            SectionCount++;
        }

        public void AddRow(params string[] row)
        {
            if (_sections.Count == 0)
                throw new InvalidOperationException("No section to add key-value to.");
            if (row == null)
                throw new ArgumentNullException("row");
            // The extra column reserves room for the section names. The first row fixes the count,
            // so two values give three columns.
            if (ColumnCount == 0)
                ColumnCount = row.Length + 1;
            else if (row.Length + 1 != ColumnCount)
                throw new ArgumentException("Invalid number of parameters.");

            _sections[_sections.Count - 1].Value.Add(row);
            // RowCount counts data rows only; section heading rows are counted separately by
            // SectionCount.
            RowCount++;
        }
    }
}
